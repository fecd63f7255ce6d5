/*
 * Draws a grid background in which horizontal lines scroll down while vertical lines stay fixed,
 * all spaced lineSpace apart. Start builds the grid from the ScreenData bounds. UpdateFrame,
 * called from outside, moves the horizontal lines, drops those below the screen and adds a new
 * line on top once the first has moved down one spacing. Each line is a copy of lineOrigin whose
 * LineRenderer endpoints reach past the screen edges.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackLineRenderer : GameBehaviour {

    [SerializeField]
    GameObject lineOrigin;

    int lineTop;

    List<GameObject> lines;

    // System
    void Start () {

        lines = new List<GameObject> ();

        // The topmost line starts one spacing above the screen top, rounded up, so a line is
        // already in place as the grid scrolls in.
        lineTop = Mathf.CeilToInt (ScreenData.Top + lineSpace);

        var lineBottom = Mathf.FloorToInt (ScreenData.Bottom);

        var verticaLineCount = lineTop - lineBottom;

        var i = 0;
        // i counts how many units have been covered, so lines are placed from lineTop down to the
        // bottom. For example, lineTop 24 and lineBottom -20 give a count of 44 and 12 lines, from
        // y 24 down to -20.
        for (var y = lineTop; i <= verticaLineCount; y -= lineSpace) {
            lines.Add (CreateLineH (y));
            i += lineSpace;
        }

        CreateLineV (0);

        for (var x = lineSpace; x <= ScreenData.Right; x += lineSpace) {
            CreateLineV (x);
            CreateLineV (-x);
        }
    }

    const int lineSpace = 4;

    public void UpdateFrame (float time) {

        var isUpate = false;

        for (var i = 0; i < lines.Count; i++) {
            // Moves a fixed 0.12 units on every call, and the time argument plays no part.
            lines [i].transform.position = new Vector3(0, lines [i].transform.position.y - 0.12f, 0);
            if (i == 0) {
                // Once the first line has dropped a full spacing, it is kept without the bottom
                // check and a new line is queued to go above it.
                if(lines [i].transform.position.y <= lineTop - lineSpace ){
                    isUpate = true;
                    continue;
                }
            }
            if (lines [i].transform.position.y <= ScreenData.Bottom) {
                var delLine = lines [i];
                lines.RemoveAt (i);
                Destroy (delLine);
                // Steps the index back after RemoveAt so the element that shifted into this slot
                // is not skipped.
                i--;
            }
        }
        if(isUpate){
            // Inserting at index 0 keeps lines[0] the topmost line, which the check above depends
            // on.
            lines.Insert(0, CreateLineH(lines [0].transform.position.y + lineSpace));
        }
    }

    void CreateLineV (float posX) {

        CreateLine (new Vector3 (0, ScreenData.OverTop, 0), new Vector3 (0, ScreenData.UnderBottom, 0), posX);

    }

    GameObject CreateLineH (float posY) {

        return CreateLine (new Vector3 (ScreenData.OverLeft, 0, 0), new Vector3 (ScreenData.OverRight, 0, 0), 0, posY);
    }

    GameObject CreateLine (Vector3 linePos1, Vector3 linePos2, float posX = 0, float posY = 0) {
        GameObject line = Instantiate (lineOrigin, transform);
        line.transform.position = new Vector3 (posX, posY, 0);

        LineRenderer lrend = line.GetComponent<LineRenderer> ();
        lrend.SetPosition (0, linePos1);
        lrend.SetPosition (1, linePos2);
        return line;
    }
}
