/*
 * Computes focus movement across count menu items. Either the items sit in a grid of cols columns
 * filled row by row, or a custom table keyed by the item index as a string lists each neighbour.
 * getNext takes the current index and a direction, skips items marked banned, and returns the next
 * index. edge chooses whether a move past a border stops there (true) or wraps to the other side
 * (false). The grid constructor sizes the ban array from count. The table constructor leaves it
 * null, so ban, deBan and isBaned do nothing there.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;


public class KeyMap {

    public enum Direct{
        LEFT,
        RIGHT,
        UP,
        DOWN
    }
    public int count;

    int cols = 1;
    int rows;
    /// <summary>
    /// true clamps movement at the borders, false wraps it around.
    /// </summary>
    public bool edge;
    public bool customed;
    /// <summary>
    /// Outer keys are item indexes as strings; each value is a Hashtable whose "left", "right",
    /// "up" and "down" entries hold the target index.
    /// </summary>
    System.Collections.Hashtable customedMap;

    /// <summary>
    /// bans gets one slot per item, all 0 (not banned); count 0 gives an empty array.
    /// </summary>
    public KeyMap(int count=0,int cols=1,int rows=0){
        this.count = count;
        this.cols = cols;
        this.rows = rows;
        this.bans = new int[this.count];
    }

    /// <summary>
    /// Switches getNext to table lookup; count stays 0 and bans stays null.
    /// </summary>
    public KeyMap(System.Collections.Hashtable customedMap){
        this.customed = true;
        this.customedMap = customedMap;
    }

    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    int[] bans;

    /// <summary>
    /// index must be within 0..count-1, or the array write throws.
    /// </summary>
    public void ban(int index){
        if (bans != null){
            bans[index] = 1;
        }
    }
    public void deBan(int index){
        if (bans != null){
            bans[index] = 0;
        }   
    }  

    public bool isBaned(int index){
        if (bans != null){
            return bans[index] == 1;
        }
        return false;
    }

    /// <summary>
    /// Allocates a fresh array, clearing every ban at once.
    /// </summary>
    public void resetBan(){
        bans = new int[count];
    }

    /// <summary>
    /// An index outside the array counts as banned when wrapping (edge false), which keeps the
    /// search loops stepping, and as free when edge is true. Otherwise a slot value of 1 means
    /// banned.
    /// </summary>
    private bool isBan(int index){
        if (index < 0){
            return !edge;
        }
        if (index + 1 > bans.Length)
        {
            return !edge;
        }
        if (index < bans.Length && index > -1){
            return bans[index]==1;
        }
        return false;
    }

    public int getNext(Direct direct,int index=0){

        if(customed){
            return getNextCustomed(direct,index);
        }

        // Clamps an index past the end to the last item.
        index = Math.Min(index,count-1);

        // Example: cols 3, index 4 gives row 1, column 1.
        int curRow = index / cols;
        int curCol = System.Convert.ToInt16(Mathf.Floor(index * 1.0f % cols));
        int maxCol = getColMax(curRow);
        int maxRow = getRowMax();

        // getColMax returns -1 for a full last row (count a multiple of cols, more than one row).
        // For example count 6 and cols 3 give 6%3-1=-1 on row 1, so this treats it as a full row.
        if (maxCol == -1)
        {
            maxCol = cols - 1;
        }

        // Steps one column left, wrapping to maxCol or clamping at 0, and keeps stepping while the
        // target is banned. With edge, if column 0 is banned too, the move is cancelled by
        // restoring the original column.
        if(direct == Direct.LEFT){
            
            int tCol = curCol;

            curCol --;

            if(curCol <= -1 ){
                if(edge){
                    curCol = 0;
                }else{
                    curCol = maxCol;
                }
            }
            while(isBan(curRow * cols + curCol)){
                curCol --;
                if(curCol <= -1){
                    if(edge){
                        curCol = 0;
                        if(isBan(curRow * cols + curCol)){
                            curCol = tCol;
                            break;
                        }
                    }else{
                        curCol = maxCol;
                    }
                }
            }
            if(curCol <= -1 ){
                if(edge){
                    curCol = 0;
                }else{
                    curCol = maxCol;
                }
            }
        }else if(direct == Direct.RIGHT){
           int tCol = curCol;
            // Past the last column of a row, the index is out of range or belongs to the next row.
            // Example with count 5 and cols 3: from index 4, column 2 is index 5, out of range and
            // banned while wrapping, so the loop goes to column 3, beyond maxCol 1, and wraps to
            // column 0, returning 3.
            curCol ++;
            
            while(isBan(curRow * cols + curCol)){
                curCol ++;
                if(curCol > maxCol){
                    if(!edge){
                            curCol = 0;
                        
                    }else{
                        curCol = maxCol;
                        if(isBan(curRow * cols + curCol)){
                            curCol = tCol;
                            break;
                        }
                    }
                }
            }
            if(curCol > maxCol ){
                if(!edge){
                    curCol = 0;
                }else{
                    curCol = maxCol;
                }
            }
        }else if(direct == Direct.UP){
            int tRow = curRow;
            int tCol = curCol;
            // While the target is banned, the loop moves further up, wrapping to the last row, or
            // shifts a column left. Example with count 5 and cols 3 without edge: from index 2 the
            // loop wraps to row 1, where column 2 (index 5) is out of range, so it shifts left and
            // lands on 4. With edge, index 0 stays at 0.
            curRow --;
            int target = 0;

            while(isBan(curRow * cols + curCol)){
                curRow --;
                if(curRow <= -1){
                    curRow = maxRow-1;
                    if(isBan(curRow * cols + curCol)){
                        curCol --;   
                    }
                }else{
                    curCol --;
                    if(curCol <= -1 ){
                        curRow = tRow;
                        curCol = tCol;
                        break;
                    }
                }
               

            }
            if(curRow < 0){
                if (!edge)
                {
                    curRow = maxRow - 1;
                    curCol = maxCol - 1;
                }else{
                    curRow = 0;
                }
            }
            // If the landing spot lies past the last item in a short final row, it moves up one
            // more row.
            target = curRow * cols + curCol;
            if (target > count - 1)
            {
                curRow--;
            }
        }else if(direct == Direct.DOWN){
            int tRow = curRow;
            // Mirrors UP. Example with count 5 and cols 3 without edge: from index 2, row 1 column
            // 2 is index 5, out of range, so the column shifts left and 4 is returned.
            curRow ++;
            int target = 0;
            int tCol = curCol;
            while(isBan(curRow * cols + curCol)){
                if(curRow >= maxRow){
                    curRow  = 0;
                    if(isBan(curRow * cols + curCol)){
                        curCol --;   
                    }
                }else{
                    curCol --;
                    if(curCol <= -1 ){
                        curRow = tRow;
                        curCol = tCol;
                        break;
                    }
                }
                
            }


            target = curRow * cols + curCol;

            UnityEngine.Debug.Log("target:" + target);
            // Landing past the last item wraps to row 0, or with edge stays on the last row.
            if (target > count-1)
            {

                if (!edge)
                {
                    curRow = 0;
                }
                else
                {
                    curRow = maxRow - 1;
                }
            }
            if(curRow >= maxRow ){
                if(!edge){
                    curRow = 0;
                }else{
                    curRow = maxRow - 1;
                }
            }
        }

        // Final clamp: any index past the end becomes count-1, for example 5 becomes 4 when count
        // is 5.
        return Math.Min(curRow * cols + curCol,count - 1);
    }

    /// <summary>
    /// Returns the index unchanged when there is no table, no entry for this index, or no value for
    /// the direction. Values go through Convert.ToInt32, so a non-numeric value throws
    /// FormatException.
    /// </summary>
    private int getNextCustomed(Direct direct, int index = 0)
    {
        if(this.customedMap == null){
            return index;
        }
        System.Collections.Hashtable map = (customedMap[index.ToString()] as System.Collections.Hashtable);
        if (map == null)
        {
            Debug.Log("no map");
            return index;
        }
        if (direct == Direct.LEFT){
            if (map["left"]==null){
                return index;
            }
            string left = map["left"].ToString();
            if (left != null){
                return Convert.ToInt32(left);
            }
        }else if(direct == Direct.RIGHT){
            if (map["right"] == null){
                return index;
            }
            string right = map["right"].ToString();
            if (right != null){
                return Convert.ToInt32(right);
            }
        }else if(direct == Direct.UP){
            if  (map["up"] == null){
                return index;
            }
            string up = map["up"].ToString();
            if (up != null){
                return Convert.ToInt32(up);
            }
        }else if(direct == Direct.DOWN){
            if  (map["down"] == null){
                return index;
            }
            string down = map["down"].ToString();
            if (down != null){
                return Convert.ToInt32(down);
            }
        } 
        return index;
    }

    /// <summary>
    /// Last column index of the given row: cols-1 for full rows, or count%cols-1 for a short last
    /// row. Example: count 5, cols 3 gives 2 for row 0 and 1 for row 1.
    /// </summary>
    private int getColMax(int row){
        int maxDim2 = getRowMax();
        if (row == 0 && Mathf.FloorToInt(count * 1.0f % cols) == 0)
        {
            return cols - 1;
        }
        return row < maxDim2 - 1 ? cols - 1 : Mathf.FloorToInt(count * 1.0f % cols) - 1;
    }
    /// <summary>
    /// Row count rounded up, for example 5 items in 3 columns gives 2 rows.
    /// </summary>
    private int getRowMax(){
        return Mathf.CeilToInt(count * 1.0f/ cols);
    }

}
