/*
 * Holds one ranking entry: a score paired with its time kept as text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CALNEVIK;

public struct RankElement
{
    public string time;
    public int score;

    public RankElement(string time, int score)
    {
        this.score = score;
        this.time = time;
    }
}
