/*
 * Builds a 5-row by 4-column board of cube GameObjects, finds runs of same-tagged cubes around a
 * cell, detonates them and refills the gaps by shifting cubes down and spawning new ones at row 0.
 * Start fills the grid and may swap in a power-up. checkVertical collects matches into
 * matchHorizontal and matchVertical and sets the counts and lockedCol, and destroyAll then reads
 * them, so the two must run in that order. Each cube's name holds its "row col" position, and each
 * shift in array is paired with a rename so name[0] and name[2] keep decoding to the current cell.
 * Refill coroutines hand motion to each cube's CubeMover through mover and clear the column's
 * lockedColumns flag when done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; //for list

public class CubeGenerator : MonoBehaviour
{
    /// <summary>
    /// Prefab for a regular cube; Start and makeCube set its name before each Instantiate so the
    /// new instance starts with its grid position in its name.
    /// </summary>
    public GameObject Cube;
    public GameObject CubeMulti;
    /// <summary>
    /// CubeGroup's transform becomes the parent of every cube spawned here, so iterating
    /// CubeGroupTransform visits the board's cubes.
    /// </summary>
    public GameObject PwrUp1, PwrUp2, PwrUp3, CubeGroup;
    public GameObject PwrUp4;

    /// <summary>
    /// Hides the component's own transform; Start points both fields at CubeGroup.transform, which
    /// is where Create, Start and pwrUpPlacement parent new cubes.
    /// </summary>
    public Transform transform, CubeGroupTransform;

    /// <summary>
    /// checkVertical sets the two counts and destroyAll and destroyAllColour read them.
    /// lowestVerticalValue holds the smallest row seen among destroyed cubes, and its reset value
    /// 10 is above every row index 0 to 4, so the first comparison always replaces it.
    /// </summary>
    public int horizontalCount, verticalCount, lowestVerticalValue;
    private int pwrPlacerRow, pwrPlacerCol;
    /// <summary>
    /// Static, so the values outlive a single instance; Awake zeroes all six, and pwrUpPlacement
    /// decrements the colour counter matching the tag "1" to "4" of the cube it replaces.
    /// </summary>
    public static int blueCount, redCount, greenCount, yellowCount, multiCubeCount, powerCubeCount;
    /// <summary>
    /// multiGen asks makeCube to spawn a multi cube on its next call; makeCube clears it once it
    /// does.
    /// </summary>
    public static bool cubeOn, multiGen;
    private int powerUpRandomIndex, powerUpType;

    /// <summary>
    /// Indexed [row, column]: row 0 sits at y 4.0 and row 4 at y -1.6, columns 0 to 3. rows and
    /// columns below must match these bounds.
    /// </summary>
    public GameObject[,] array = new GameObject[5, 4];
    int columns = 4;
    int rows = 5;
    public int oneUnit = 1;
    /// <summary>
    /// Target y values for rows 1 to 4 from Start's formula -row*1.4+4.0: row 1 gives 2.6, row 2
    /// gives 1.2, row 3 about -0.2, row 4 gives -1.6.
    /// </summary>
    public float pos1 = 2.6f, pos2 = 1.2f, pos3 = -0.1999999f, pos4 = -1.6f;

    /// <summary>
    /// checkVertical fills these two lists; a direction that fails clears its own list there, and
    /// destroyAll detonates and clears both.
    /// </summary>
    public List<GameObject> matchHorizontal = new List<GameObject>();
    public List<GameObject> matchVertical = new List<GameObject>();
    public List<GameObject> matchAllColourPowerUp = new List<GameObject>();
    public List<GameObject> fullColourSetOnBoard = new List<GameObject>();

    /// <summary>
    /// Column of the last vertical match found by checkVertical; the destroy methods lock this
    /// column and regenVerticalCubes refills it.
    /// </summary>
    public int lockedCol;

    public int amountDestroyed;

    public static bool[] tempLockedColumns = new bool[4];
    /// <summary>
    /// One flag per column, raised while that column is being destroyed or refilled and lowered by
    /// the refill coroutines after their final 0.55 s wait; Start replaces it with a fresh
    /// all-false array.
    /// </summary>
    public static bool[] lockedColumns = new bool[4];
    GameObject moveAccess;
    CubeMover moverScript;
    Cube CubeScript;

    void Awake()
    {
        // The counters are static, so they would otherwise carry values from an earlier board.
        blueCount = 0;
        yellowCount = 0;
        redCount = 0;
        greenCount = 0;
        multiCubeCount = 0;
        powerCubeCount = 0;
        if (UniversalVariables.DEBUG) print("all clear");
    }

    /// <summary>
    /// Coroutine that only waits 0.75 seconds and then ends.
    /// </summary>
    public IEnumerator selectAvailable()
    {
        yield return new WaitForSeconds(0.75f);
    }
    /// <summary>
    /// Sets steps, the moveTo flag, the target y and the column on the CubeMover of the cube now
    /// stored at [row, col]. Callers shift array first, because the cube is looked up after the
    /// shift.
    /// </summary>
    void mover(int row, int col, int steps, bool moveTo, float moveToPos)
    {
        moveAccess = array[row, col].gameObject;
        moverScript = moveAccess.GetComponent<CubeMover>();
        moverScript.moveActive = true;
        moverScript.steps = steps;
        moverScript.moveTo = moveTo;
        moverScript.moveToPos = moveToPos;
        moverScript.column = col;
    }
    /// <summary>
    /// Collects the children of each active top-level group child whose tag equals tag, then passes
    /// them to DestroyIdentifiedBlocks, which detonates and clears them.
    /// </summary>
    public void IdentifyColourSet(string tag)
    {
        foreach (Transform parentOne in CubeGroupTransform)
        {
            if (parentOne.gameObject.activeInHierarchy)
            {
                if (parentOne.name != "cubeOne" || parentOne.name != "cubeTwo")
                {
                    foreach (Transform parentTwo in parentOne)
                    {
                        if (parentOne.tag == tag)
                        {
                            fullColourSetOnBoard.Add(parentTwo.gameObject);
                        }
                    }
                }
            }
        }
        DestroyIdentifiedBlocks(tag);
    }

    /// <summary>
    /// Runs DetonateColourSet on every cube IdentifyColourSet collected, then starts the
    /// column-settling coroutine.
    /// </summary>
    public void DestroyIdentifiedBlocks(string tag)
    {
        for (int i = 0; i < (fullColourSetOnBoard.Count); i++)
        {
            CubeScript = fullColourSetOnBoard[i].gameObject.GetComponent<Cube>();
            CubeScript.DetonateColourSet();
        }
        // Cleared before the regen starts so the next IdentifyColourSet call begins with an empty
        // list.
        fullColourSetOnBoard.Clear();
        Debug.Log("about to regen");
        // destroyColourSetRegen yields once before scanning, so its scan happens on a later frame,
        // not inside this call.
        StartCoroutine(destroyColourSetRegen());

    }
    /// <summary>
    /// Gathers the active top-level cubes tagged tag, detonates the "Cube" child of each and starts
    /// a vertical refill sized by how many were found.
    /// </summary>
    public void DestroyAllPowerCube(string tag)
    {
        foreach (Transform parentOne in CubeGroupTransform)
        {
            if (parentOne.gameObject.active)
            {
                if (parentOne.name != "cubeOne" || parentOne.name != "cubeTwo")
                {
                    if (parentOne.tag == tag)
                    {
                        matchAllColourPowerUp.Add(parentOne.gameObject);
                    }
                }
            }
        }
        for (int i = 0; i < (matchAllColourPowerUp.Count); i++)
        {
            // Names are "row col", so the first character minus '0' is the row; for "3 2" this
            // gives 3.
            int x = matchAllColourPowerUp[i].gameObject.name[0] - '0';
            if (x < lowestVerticalValue)
            {
                lowestVerticalValue = x;
            }
            // Locks the column stored by the last checkVertical call.
            lockedColumns[lockedCol] = true;
            CubeScript = matchAllColourPowerUp[i].transform.Find("Cube").GetComponent<Cube>();
            CubeScript.Detonate();
        }
        // The refill counts the cubes destroyed here; the minimum search then starts again at 10, as
        // in destroyAll.
        StartCoroutine(regenVerticalCubes(lowestVerticalValue, matchAllColourPowerUp.Count, lockedCol));
        lowestVerticalValue = 10;
        matchAllColourPowerUp.Clear();
    }

    /// <summary>
    /// Detonates the cubes left in matchAllColourPowerUp only when the last checkVertical found a
    /// vertical run of three or more.
    /// </summary>
    public void destroyAllColour()
    {
        if (verticalCount >= 3)
        {
            for (int i = 0; i < matchAllColourPowerUp.Count; i++)
            {
                int x = matchAllColourPowerUp[i].gameObject.name[0] - '0';
                if (x < lowestVerticalValue)
                {
                    lowestVerticalValue = x;
                }
                lockedColumns[lockedCol] = true;
                CubeScript = matchAllColourPowerUp[i].transform.Find("Cube").GetComponent<Cube>();
                CubeScript.Detonate();
            }
        }
        // Set even when verticalCount is below 3 and nothing was detonated.
        amountDestroyed = matchAllColourPowerUp.Count;

        matchAllColourPowerUp.Clear();
    }

    /// <summary>
    /// Counts same-tagged cubes in unbroken runs left, right, up and down from [row, col]. It keeps
    /// a run only when one axis has at least two neighbours, and it marks the centre cube's Cube
    /// component with multiHitTriggered. The lists are not cleared on entry; they rely on
    /// destroyAll or a failed check to empty them.
    /// </summary>
    public void checkVertical(int row, int col, string tag)
    {
        horizontalCount = 0;
        verticalCount = 0;
        //left
        if (col >= 1 && array[row, col - 1].gameObject.tag == tag)
        {
            matchHorizontal.Add(array[row, col - 1].gameObject);
            horizontalCount++;
            if (col == 2 && array[row, col - 2].gameObject.tag == tag)
            {
                matchHorizontal.Add(array[row, col - 2].gameObject);
                horizontalCount++;
            }
            if (col == 3 && array[row, col - 2].gameObject.tag == tag)
            {
                matchHorizontal.Add(array[row, col - 2].gameObject);
                horizontalCount++;
                if (array[row, col - 3].gameObject.tag == tag)
                {
                    matchHorizontal.Add(array[row, col - 3].gameObject);
                    horizontalCount++;
                }
            }
        }
        //right
        if (col <= 2 && array[row, col + 1].gameObject.tag == tag)
        {
            matchHorizontal.Add(array[row, col + 1].gameObject);
            horizontalCount++;
            if (col == 1 && array[row, col + 2].gameObject.tag == tag)
            {
                matchHorizontal.Add(array[row, col + 2].gameObject);
                horizontalCount++;
            }
            if (col == 0 && array[row, col + 2].gameObject.tag == tag)
            {
                matchHorizontal.Add(array[row, col + 2].gameObject);
                horizontalCount++;
                if (array[row, col + 3].gameObject.tag == tag)
                {
                    matchHorizontal.Add(array[row, col + 3].gameObject);
                    horizontalCount++;
                }
            }
        }
        //up
        if (row >= 1 && array[row - 1, col].gameObject.tag == tag)
        {
            matchVertical.Add(array[row - 1, col].gameObject);
            verticalCount++;
            if (row == 2 && array[row - 2, col].gameObject.tag == tag)
            {
                matchVertical.Add(array[row - 2, col].gameObject);
                verticalCount++;
            }
            if (row == 3 && array[row - 2, col].gameObject.tag == tag)
            {
                matchVertical.Add(array[row - 2, col].gameObject);
                verticalCount++;
                if (array[row - 3, col].gameObject.tag == tag)
                {
                    matchVertical.Add(array[row - 3, col].gameObject);
                    verticalCount++;
                }
            }
            if (row == 4 && array[row - 2, col].gameObject.tag == tag)
            {
                matchVertical.Add(array[row - 2, col].gameObject);
                verticalCount++;
                if (array[row - 3, col].gameObject.tag == tag)
                {
                    matchVertical.Add(array[row - 3, col].gameObject);
                    verticalCount++;
                    if (array[row - 4, col].gameObject.tag == tag)
                    {
                        matchVertical.Add(array[row - 4, col].gameObject);
                        verticalCount++;
                    }
                }
            }
        }
        //down
        if (row <= 3 && array[row + 1, col].gameObject.tag == tag)
        {
            matchVertical.Add(array[row + 1, col].gameObject);
            verticalCount++;
            if (row == 2 && array[row + 2, col].gameObject.tag == tag)
            {
                matchVertical.Add(array[row + 2, col].gameObject);
                verticalCount++;
            }
            if (row == 1 && array[row + 2, col].gameObject.tag == tag)
            {
                matchVertical.Add(array[row + 2, col].gameObject);
                verticalCount++;
                if (array[row + 3, col].gameObject.tag == tag)
                {
                    matchVertical.Add(array[row + 3, col].gameObject);
                    verticalCount++;
                }
            }
            if (row == 0 && array[row + 2, col].gameObject.tag == tag)
            {
                matchVertical.Add(array[row + 2, col].gameObject);
                verticalCount++;
                if (array[row + 3, col].gameObject.tag == tag)
                {
                    matchVertical.Add(array[row + 3, col].gameObject);
                    verticalCount++;
                    if (array[row + 4, col].gameObject.tag == tag)
                    {
                        matchVertical.Add(array[row + 4, col].gameObject);
                        verticalCount++;
                    }
                }
            }
        }

        // Two matching neighbours plus the cell itself make a run of three, and adding the cell
        // here raises verticalCount to at least 3, the threshold destroyAll checks.
        if (verticalCount >= 2)
        {
            matchVertical.Add(array[row, col].gameObject);
            verticalCount++;
            CubeScript = array[row, col].transform.Find("Cube").GetComponent<Cube>();
            CubeScript.multiHitTriggered = true;
            lockedCol = col;
        }
        else
        {
            // A single vertical neighbour is dropped so destroyAll does not detonate it.
            matchVertical.Clear();
        }
        if (horizontalCount >= 2)
        {
            CubeScript = array[row, col].transform.Find("Cube").GetComponent<Cube>();
            CubeScript.multiHitTriggered = true;
            // If the vertical branch already added the centre cell, it is not added again, so a
            // cross-shaped match detonates the centre only through matchVertical.
            if (verticalCount < 2)
            {
                matchHorizontal.Add(array[row, col].gameObject);
                horizontalCount++;
            }
            // Locks the column of every matched horizontal cube. For row 2, col 1 with matching
            // cells at columns 0, 2 and 3, the count reaches 3, the centre is added, and columns 0
            // to 3 are all locked.
            for (int i = 0; i < (matchHorizontal.Count); i++)
            {
                // name[2] is the column digit; for "2 3" this gives 3.
                int y = matchHorizontal[i].gameObject.name[2] - '0';
                lockedColumns[y] = true;
                if (UniversalVariables.DEBUG) print("column with matched block:" + y + ", bool is: " + lockedColumns[y]);
            }
            if (Social.localUser.authenticated)
            {
            }

        }
        else
        {
            matchHorizontal.Clear();
        }
    }

    /// <summary>
    /// Detonates the vertical run when it holds three or more cubes and starts its refill, then
    /// detonates the horizontal cubes. Both lists are cleared at the end, ready for the next
    /// checkVertical.
    /// </summary>
    public void destroyAll()
    {
        if (verticalCount >= 3)
        {
            for (int i = 0; i < matchVertical.Count; i++)
            {

                if (UniversalVariables.DEBUG) print(matchVertical[i].gameObject.name);
                int x = matchVertical[i].gameObject.name[0] - '0';
                if (x < lowestVerticalValue)
                {
                    lowestVerticalValue = x;
                }
                lockedColumns[lockedCol] = true;
                CubeScript = matchVertical[i].transform.Find("Cube").GetComponent<Cube>();
                CubeScript.DetonateVertical();
            }
        }
        // The arguments are evaluated now, so the coroutine keeps this row, count and column even
        // though the lists and lowestVerticalValue are reset below. If the vertical list was
        // cleared, a count of 0 matches no refill case.
        StartCoroutine(regenVerticalCubes(lowestVerticalValue, matchVertical.Count, lockedCol));
        for (int i = 0; i < matchHorizontal.Count; i++)
        {
            if (UniversalVariables.DEBUG) print("made it here");
            if (UniversalVariables.DEBUG) print(matchHorizontal[i].gameObject.name);
            CubeScript = matchHorizontal[i].transform.Find("Cube").GetComponent<Cube>();
            CubeScript.Detonate();
        }
        // Counts only the vertical run; horizontal cubes are not included.
        amountDestroyed = matchVertical.Count;

        if (UniversalVariables.DEBUG) print("Column thats locked:" + lockedCol);
        if (UniversalVariables.DEBUG) print("Highest Row Destroyed: " + lowestVerticalValue);
        if (UniversalVariables.DEBUG) print("Total amount destroyed: " + amountDestroyed);
        lowestVerticalValue = 10;


        if (Social.localUser.authenticated)
        {
        }
        matchVertical.Clear();
        matchHorizontal.Clear();
    }
    /// <summary>
    /// Refills one column after a vertical run is removed, choosing a case by the topmost destroyed
    /// row and the run length. Surviving cubes above the gap slide down to their new rows, and new
    /// cubes are made at row 0 and moved into the rows left free. A pair with no case here does
    /// nothing and leaves the column locked.
    /// </summary>
    public IEnumerator regenVerticalCubes(int lowestVerticalSpace, int amountDestroyed, int col)
    {
        // A zero wait still yields, so the refill begins on a later frame than the destroy call
        // that started it.
        yield return new WaitForSeconds(0.00f);

        // Rows 2 to 4 destroyed: row 1 moves to row 4 and row 0 to row 3, then new cubes fill rows
        // 2, 1 and 0.
        if (lowestVerticalSpace == 2 && amountDestroyed == 3)
        {
            array[4, col] = array[4 - amountDestroyed, col];
            array[4, col].gameObject.name = 4 + " " + col;
            mover(4, col, 3, true, pos4);
            array[3, col] = array[3 - amountDestroyed, col];
            array[3, col].gameObject.name = 3 + " " + col;
            mover(3, col, 3, true, pos3);
            // makeCube places the new cube in array[0, col], so each one is copied down from row 0
            // before the next makeCube overwrites that cell.
            makeCube(0, col);
            array[2, col] = array[0, col];
            array[2, col].gameObject.name = 2 + " " + col;
            mover(2, col, 2, true, pos2);
            makeCube(0, col);
            array[1, col] = array[0, col];
            array[1, col].gameObject.name = 1 + " " + col;
            mover(1, col, 1, true, pos1);
            makeCube(0, col);
            array[0, col].gameObject.name = 0 + " " + col;
            // The column stays locked until the moves have had 0.55 s.
            yield return new WaitForSeconds(0.55f);
            lockedColumns[col] = false;
        }
        // Rows 1 to 4 destroyed: the row 0 cube moves four rows to row 4, and new cubes fill rows
        // 3 down to 0.
        if (lowestVerticalSpace == 1 && amountDestroyed == 4)
        {
            array[4, col] = array[4 - amountDestroyed, col];
            array[4, col].gameObject.name = 4 + " " + col;
            mover(4, col, 4, true, pos4);
            makeCube(0, col);
            array[3, col] = array[0, col];
            array[3, col].gameObject.name = 3 + " " + col;
            mover(3, col, 3, true, pos3);
            makeCube(0, col);
            array[2, col] = array[0, col];
            array[2, col].gameObject.name = 2 + " " + col;
            mover(2, col, 2, true, pos2);
            makeCube(0, col);
            array[1, col] = array[0, col];
            array[1, col].gameObject.name = 1 + " " + col;
            mover(1, col, 1, true, pos1);
            makeCube(0, col);
            array[0, col].gameObject.name = 0 + " " + col;
            yield return new WaitForSeconds(0.55f);
            lockedColumns[col] = false;
        }
        // Rows 1 to 3 destroyed: the row 0 cube drops to row 3, row 4 is untouched, and new cubes
        // fill rows 2, 1 and 0.
        if (lowestVerticalSpace == 1 && amountDestroyed == 3)
        {
            array[3, col] = array[3 - amountDestroyed, col];
            array[3, col].gameObject.name = 3 + " " + col;
            mover(3, col, 3, true, pos3);
            makeCube(0, col);
            array[2, col] = array[0, col];
            array[2, col].gameObject.name = 2 + " " + col;
            mover(2, col, 2, true, pos2);
            makeCube(0, col);
            array[1, col] = array[0, col];
            array[1, col].gameObject.name = 1 + " " + col;
            mover(1, col, 1, true, pos1);
            makeCube(0, col);
            array[0, col].gameObject.name = 0 + " " + col;
            yield return new WaitForSeconds(0.55f);
            lockedColumns[col] = false;
        }
        // Whole column destroyed: all five cells get new cubes, each sent to its row's target y.
        if (lowestVerticalSpace == 0 && amountDestroyed == 5)
        {
            makeCube(0, col);
            array[4, col] = array[0, col];
            array[4, col].gameObject.name = 4 + " " + col;
            mover(4, col, 5, true, pos4);
            makeCube(0, col);
            array[3, col] = array[0, col];
            array[3, col].gameObject.name = 3 + " " + col;
            mover(3, col, 4, true, pos3);
            makeCube(0, col);
            array[2, col] = array[0, col];
            array[2, col].gameObject.name = 2 + " " + col;
            mover(2, col, 2, true, pos2);
            makeCube(0, col);
            array[1, col] = array[0, col];
            array[1, col].gameObject.name = 1 + " " + col;
            mover(1, col, 1, true, pos1);
            makeCube(0, col);
            array[0, col].gameObject.name = 0 + " " + col;
            yield return new WaitForSeconds(0.55f);
            lockedColumns[col] = false;
        }
        // Rows 0 to 3 destroyed: row 4 keeps its cube and new cubes fill rows 3 down to 0.
        if (lowestVerticalSpace == 0 && amountDestroyed == 4)
        {
            makeCube(0, col);
            array[3, col] = array[0, col];
            array[3, col].gameObject.name = 3 + " " + col;
            mover(3, col, 4, true, pos3);
            makeCube(0, col);
            array[2, col] = array[0, col];
            array[2, col].gameObject.name = 2 + " " + col;
            mover(2, col, 2, true, pos2);
            makeCube(0, col);
            array[1, col] = array[0, col];
            array[1, col].gameObject.name = 1 + " " + col;
            mover(1, col, 1, true, pos1);
            makeCube(0, col);
            array[0, col].gameObject.name = 0 + " " + col;
            yield return new WaitForSeconds(0.55f);
            lockedColumns[col] = false;
        }
        // Rows 0 to 2 destroyed: rows 3 and 4 keep their cubes and new cubes fill rows 2, 1 and 0.
        if (lowestVerticalSpace == 0 && amountDestroyed == 3)
        {
            makeCube(0, col);
            array[2, col] = array[0, col];
            array[2, col].gameObject.name = 2 + " " + col;
            mover(2, col, 2, true, pos2);
            makeCube(0, col);
            array[1, col] = array[0, col];
            array[1, col].gameObject.name = 1 + " " + col;
            mover(1, col, 1, true, pos1);
            makeCube(0, col);
            array[0, col].gameObject.name = 0 + " " + col;
            yield return new WaitForSeconds(0.55f);
            lockedColumns[col] = false;
        }
    }

    /// <summary>
    /// Instantiates Cubetype above the board at y 5.70 and stores it in array[0, index], the top
    /// cell of that column.
    /// </summary>
    void Create(int j, int index, GameObject Cubetype)
    {

        if (index == 2)
        {
            // The x values come to about -2.1, -0.7, 0.69 and 2.1 for columns 0 to 3, close to the
            // grid's 1.4 spacing used in Start.
            array[0, index] = Instantiate(Cubetype, new Vector3(index - 1.31f, 5.70f, -2), Quaternion.identity) as GameObject;
        }
        else if (index == 0)
        {
            array[0, index] = Instantiate(Cubetype, new Vector3(index - 2.10f, 5.70f, -2), Quaternion.identity) as GameObject;
        }
        else if (index == 1)
        {
            array[0, index] = Instantiate(Cubetype, new Vector3(index - 1.70f, 5.70f, -2), Quaternion.identity) as GameObject;
        }
        else if (index == 3)
        {
            array[0, index] = Instantiate(Cubetype, new Vector3(index - 0.90f, 5.70f, -2), Quaternion.identity) as GameObject;
        }
        else if (index == 4)
        {
            array[0, index] = Instantiate(Cubetype, new Vector3(index - 0.46f, 5.70f, -2), Quaternion.identity) as GameObject;
        }
        array[0, index].active = true;
        // Parenting under the group transform is what lets IdentifyColourSet and
        // DestroyAllPowerCube find the new cube.
        array[0, index].transform.parent = transform;
    }


    /// <summary>
    /// Chooses the prefab for the next cube in column iNo and counts every spawn in
    /// UniversalVariables.cubeSpawnedCount.
    /// </summary>
    void makeCube(int j, int iNo)
    {
        UniversalVariables.cubeSpawnedCount++;

        powerUpRandomIndex = Random.Range(1, 51);
        // A pending multiGen request yields a multi cube, at most twice until Start resets
        // multiCubeCount, and never on the 20th spawn, so it cannot take the power-up slot.
        if ((multiGen) && (multiCubeCount < 2) && (UniversalVariables.cubeSpawnedCount != 20))
        { //multi generation
            CubeMulti.gameObject.name = 0 + " " + iNo;
            Create(j, iNo, CubeMulti);
            multiGen = false;
            multiCubeCount++;
        }
        else if (UniversalVariables.cubeSpawnedCount == 20 && UniversalVariables.powerUpsUnlocked)
        {
            // Random.Range with int arguments excludes the max, so powerUpType is 1 to 4, one case
            // per prefab.
            powerUpType = Random.Range(1, 5);
            Debug.Log("powerup type" + powerUpType);
            switch (powerUpType)
            {
                case 1:
                    PwrUp1.gameObject.name = 0 + " " + iNo;
                    Create(j, iNo, PwrUp1);
                    break;
                case 2:
                    PwrUp2.gameObject.name = 0 + " " + iNo;
                    Create(j, iNo, PwrUp2);
                    break;
                case 3:
                    PwrUp3.gameObject.name = 0 + " " + iNo;
                    Create(j, iNo, PwrUp3);
                    break;
                case 4:
                    PwrUp4.gameObject.name = 0 + " " + iNo;
                    Create(j, iNo, PwrUp4);
                    break;
            }
            // The counter restarts only on this branch; if powerUpsUnlocked is false on the 20th
            // spawn, a regular cube is made and the count keeps rising past 20.
            UniversalVariables.cubeSpawnedCount = 0;
        }
        else  //regular cube spawning
        {
            Cube.gameObject.name = 0 + " " + iNo;
            Create(j, iNo, Cube);
        }

    }

    /// <summary>
    /// Replaces a random cube in rows 0 to 3 with a power-up instance. The replaced cube is
    /// deactivated and its colour counter lowered.
    /// </summary>
    void pwrUpPlacement(GameObject powerUpType)
    {
        // Range(1, 5) yields 1 to 4, so after subtracting 1 both row and column are 0 to 3, and
        // row 4 is never chosen.
        pwrPlacerRow = Random.Range(1, 5);
        pwrPlacerCol = Random.Range(1, 5);
        if (array[pwrPlacerRow - 1, pwrPlacerCol - 1].gameObject.tag == "1")
        {
            blueCount--;
        }
        else if (array[pwrPlacerRow - 1, pwrPlacerCol - 1].gameObject.tag == "2")
        {
            redCount--;
        }
        else if (array[pwrPlacerRow - 1, pwrPlacerCol - 1].gameObject.tag == "3")
        {
            yellowCount--;
        }
        else if (array[pwrPlacerRow - 1, pwrPlacerCol - 1].gameObject.tag == "4")
        {
            greenCount--;
        }
        // The old name is kept so the power-up still decodes to this row and column.
        string s = array[pwrPlacerRow - 1, pwrPlacerCol - 1].gameObject.name;
        array[pwrPlacerRow - 1, pwrPlacerCol - 1].gameObject.active = false;
        // Uses the same grid formula as Start; row 1, column 2 gives x 2*1.4-2.1 = 0.7 and y
        // -1*1.4+4 = 2.6.
        array[pwrPlacerRow - 1, pwrPlacerCol - 1] = Instantiate(powerUpType, new Vector3((pwrPlacerCol - 1) * 1.4f - 2.1f, (-pwrPlacerRow + 1) * 1.4f + 4f, -2), Quaternion.identity) as GameObject;
        array[pwrPlacerRow - 1, pwrPlacerCol - 1].name = s;
        array[pwrPlacerRow - 1, pwrPlacerCol - 1].active = true;
        array[pwrPlacerRow - 1, pwrPlacerCol - 1].transform.parent = transform;
        // Reset so the next Start does not place another power-up.
        UniversalVariables.powerUpReward = 0;
    }

    // Use this for initialization
    void Start()
    {
        // Every cube is parented to and later found through these transforms, so Start must run
        // before the board methods.
        CubeGroupTransform = CubeGroup.transform;
        transform = CubeGroup.transform;
        lockedColumns = new bool[] { false, false, false, false };
        int i, j;
        powerCubeCount = 0;
        multiCubeCount = 0;
        // 10 is above every row index, so the first destroyed row always becomes the new minimum.
        lowestVerticalValue = 10;
        cubeOn = false;
        multiGen = false;
        for (j = 0; j < rows; j++)
        {
            for (i = 0; i < columns; i++)
            {
                // Only empty cells are filled, so cells already assigned are left in place.
                if (array[j, i] == null)
                {

                    Cube.gameObject.name = j + " " + i;
                    // Cell centres are 1.4 apart: column 0 is at x -2.1 and column 3 at x 2.1; row
                    // 0 is at y 4.0 and row 4 at y -1.6.
                    array[j, i] = Instantiate(Cube, new Vector3(i * 1.4f - 2.1f, -j * 1.4f + 4.0f, -2), Quaternion.identity) as GameObject;
                    array[j, i].active = true;
                    array[j, i].transform.parent = transform;
                }
            }
        }
        // Reward values 2, 3, 4 and 7 pick PwrUp1 to PwrUp4; any other value places nothing.
        if (UniversalVariables.powerUpReward == 2)
        {
            pwrUpPlacement(PwrUp1);
        }
        else if (UniversalVariables.powerUpReward == 3)
        {
            pwrUpPlacement(PwrUp2);
        }
        else if (UniversalVariables.powerUpReward == 4)
        {
            pwrUpPlacement(PwrUp3);
        }
        else if (UniversalVariables.powerUpReward == 7)
        {
            pwrUpPlacement(PwrUp4);
        }
    }

    /// <summary>
    /// Scans the board row by row and, for each null or inactive cell, shifts the cubes above it
    /// down one row, spawns a new top cube and unlocks the column. The waits are inside the loop,
    /// so gaps are handled one after another.
    /// </summary>
    public IEnumerator regenCube()
    {
        yield return new WaitForSeconds(0.00f);
        int j;
        for (j = 0; j < rows; j++)
        {
            int i;
            for (i = 0; i < columns; i++)
            {
                if ((array[j, i] == null) || (array[j, i].gameObject.active == false))
                {
                    // These == tests compare references, so for a gap they pick the branch whose
                    // row cell holds the same object as array[j, i]; for j = 0 the first test
                    // always matches.
                    if (array[j, i] == array[0, i])
                    {
                        makeCube(j, i);
                        yield return new WaitForSeconds(0.55f);
                        lockedColumns[i] = false;
                    }
                    // Gap in row 1: the row 0 cube drops one row, then a new cube fills row 0.
                    if (array[j, i] == array[1, i])
                    {
                        array[j, i] = array[0, i];
                        array[j, i].gameObject.name = j + " " + i;
                        mover(j, i, 1, false, 0);
                        yield return new WaitForSeconds(0.1f);
                        makeCube(j, i);
                        yield return new WaitForSeconds(0.55f);
                        lockedColumns[i] = false;
                    }
                    // Gap in row 2: rows 1 and 0 each drop one row, with a short stagger between
                    // mover calls, then a new cube fills row 0.
                    if (array[j, i] == array[2, i])
                    {
                        array[j, i] = array[j - 1, i];
                        array[j, i].gameObject.name = j + " " + i;
                        array[j - 1, i] = array[j - 2, i];
                        array[j - 1, i].gameObject.name = (j - 1) + " " + i;
                        mover(j, i, 1, false, 0);
                        yield return new WaitForSeconds(0.05f);
                        mover(j - 1, i, 1, false, 0);
                        yield return new WaitForSeconds(0.1f);
                        makeCube(j, i);
                        yield return new WaitForSeconds(0.55f);
                        lockedColumns[i] = false;
                    }
                    // Gap in row 3: rows 2, 1 and 0 move into rows 3, 2 and 1, each renamed to its
                    // new cell before it moves, and a new cube fills row 0.
                    if (array[j, i] == array[3, i])
                    {
                        array[j, i] = array[j - 1, i];
                        array[j, i].gameObject.name = j + " " + i;
                        array[j - 1, i] = array[j - 2, i];
                        array[j - 1, i].gameObject.name = (j - 1) + " " + i;
                        array[j - 2, i] = array[j - 3, i];
                        array[j - 2, i].gameObject.name = (j - 2) + " " + i;
                        mover(j, i, 1, false, 0);
                        yield return new WaitForSeconds(0.05f);
                        mover(j - 1, i, 1, false, 0);
                        yield return new WaitForSeconds(0.075f);
                        mover(j - 2, i, 1, false, 0);
                        yield return new WaitForSeconds(0.1f);
                        makeCube(j, i);
                        yield return new WaitForSeconds(0.55f);
                        lockedColumns[i] = false;
                    }
                    // Gap in row 4: all four cubes above drop one row, and the waits between mover
                    // calls grow from 0.05 s to 0.1 s up the column.
                    if (array[j, i] == array[4, i])
                    {
                        array[j, i] = array[j - 1, i];
                        array[j, i].gameObject.name = j + " " + i;
                        array[j - 1, i] = array[j - 2, i];
                        array[j - 1, i].gameObject.name = (j - 1) + " " + i;
                        array[j - 2, i] = array[j - 3, i];
                        array[j - 2, i].gameObject.name = (j - 2) + " " + i;
                        array[j - 3, i] = array[j - 4, i];
                        array[j - 3, i].gameObject.name = (j - 3) + " " + i;
                        mover(j, i, 1, false, 0);
                        yield return new WaitForSeconds(0.05f);
                        mover(j - 1, i, 1, false, 0);
                        yield return new WaitForSeconds(0.05f);
                        mover(j - 2, i, 1, false, 0);
                        yield return new WaitForSeconds(0.075f);
                        mover(j - 3, i, 1, false, 0);
                        yield return new WaitForSeconds(0.1f);
                        makeCube(j, i);
                        yield return new WaitForSeconds(0.55f);
                        lockedColumns[i] = false;
                    }
                }
            }
        }
    }
    /// <summary>
    /// After a colour set is detonated, walks each column from the bottom and pulls the nearest
    /// active cube above into a gap, renaming it to its new cell.
    /// </summary>
    public IEnumerator destroyColourSetRegen()
    {
        Debug.Log("regen time");
        yield return new WaitForSeconds(0.00f);
        int i;
        for (i = 0; i < columns; i++)
        {
            int j;
            // Rows are scanned bottom to top and stop at row 1, since row 0 has nothing above it.
            for (j = rows - 1; j > 0; j--)
            {
                Debug.Log("col is: " + columns + " i is " + i);

                if ((array[j, i] == null) || (array[j, i].gameObject.active == false))
                {
                    // Only a gap whose reference equals row 4's cell is handled; at j = 4 this
                    // test always holds.
                    if (array[j, i] == array[4, i])
                    {
                        // The nearest cell above that exists and is still active drops into the gap.
                        if (array[j - 1, i] != null && array[j - 1, i].gameObject.active == true)
                        {
                            Debug.Log("in here0!!!");
                            array[j, i] = array[j - 1, i];
                            array[j, i].gameObject.name = j + " " + i;
                            mover(j, i, 1, false, 0);
                        }
                        else if (array[j - 2, i] != null && array[j - 2, i].gameObject.active == true)
                        {
                            Debug.Log("in here1!!!");
                            array[j, i] = array[j - 2, i];
                            array[j, i].gameObject.name = j + " " + i;
                            // Here the cube drops two rows, so mover gets 2 steps.
                            mover(j, i, 2, false, 0);
                        }
                        else if (array[j - 3, i] != null && array[j - 3, i].gameObject.active == true)
                        {
                            Debug.Log("in here2!!!");
                            array[j, i] = array[j - 3, i];
                            array[j, i].gameObject.name = j + " " + i;
                        }
                        else if (array[j - 4, i] != null && array[j - 4, i].gameObject.active == true)
                        {
                            Debug.Log("in here3!!!");
                            array[j, i] = array[j - 4, i];
                            array[j, i].gameObject.name = j + " " + i;
                        }
                    }
                }
            }
        }
    }
}
