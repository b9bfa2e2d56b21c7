// Stand-in for the renderer (not Unity's code): the scene, then each active thing shown, as text.
using System.Linq;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
	internal static class TextScreen
	{
		internal static string draw()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("== " + Application.loadedLevelName + " ==");
			foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null && !o.prefab && !o.destroyed && o.activeSelf).ToList())
				draw(root.transform, 0, sb);
			return sb.ToString();
		}

		// An object is listed when it shows something or holds something shown.
		static bool draw(Transform t, int depth, StringBuilder sb)
		{
			GameObject g = t.gameObject;
			StringBuilder own = new StringBuilder();
			Text text = g.GetComponent<Text>();
			if (text != null && text.enabled && text.text != "") own.Append(" \"" + text.text + "\"");
			Image image = g.GetComponent<Image>();
			if (image != null && image.enabled)
			{
				Sprite s = image.overrideSprite ?? image.sprite;
				if (s != null) own.Append(" [" + s.name + "]");
				if (image.fillAmount < 1f) own.Append(" fill " + image.fillAmount.ToString("0.00"));
			}
			// Where a moving body is, and a collider that is not part of a body (bullets, shots).
			Rigidbody2D body = g.GetComponent<Rigidbody2D>();
			bool moving = body != null && (body.velocity.x != 0 || body.velocity.y != 0 || !body.isKinematic);
			bool loose = body == null && g.GetComponent<Collider2D>() != null && (t.parent == null || t.parent.GetComponentInParent<Rigidbody2D>() == null);
			if (moving || loose) own.Append(" at " + (Vector2)t.position);
			StringBuilder kids = new StringBuilder();
			foreach (Transform child in t.children.ToList())
				if (child.gameObject.activeSelf) draw(child, depth + 1, kids);
			if (own.Length == 0 && kids.Length == 0) return false;
			sb.Append(new string(' ', depth * 2)).Append(g.name).Append(own).AppendLine();
			sb.Append(kids);
			return true;
		}
	}
}
