/*
 * Paints the sprite's texture opaque black at start, then clears it one pixel per call to
 * transparent, either at random or from the corner outward. Start records every coordinate in
 * arrayTex and sizes filledItems to the texture. RandomFade picks and removes entries from
 * arrayTex. FadefromCorner scans filledItems for the next cell still at 0 and marks it -1. fadeEnd
 * turns true once AllFilled finds no zero left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeScript : MonoBehaviour
{

    List<Vector2> arrayTex;
    public Texture2D myTexture;
    public SpriteRenderer myRenderer;
    int rHeight, rWidth;
    List<int> lines;
    int[,] filledItems;
    bool fadeWaiting = false;
    int indexItems = 0;
    public bool fadeEnd = false;

   
    // Start is called before the first frame update
    void Start()
    {
        myRenderer = GetComponent<SpriteRenderer>();
        myTexture = myRenderer.sprite.texture;
        // Holds every coordinate RandomFade has not cleared yet; a 4×3 texture starts with 12
        // entries.
        arrayTex = new List<Vector2>();
        for (int x = 0; x < myTexture.width; x ++)
        {
            for (int y = 0; y < myTexture.height; y ++)
            {
                arrayTex.Add(new Vector2(x,y));
                myTexture.SetPixel(x, y, new Color(0,0,0,255));
               
            }
        }
        // Apply uploads the SetPixel changes so the sprite shows them.
        myTexture.Apply();
        rHeight = myTexture.height;
        rWidth = myTexture.width;

        lines = new List<int>();
        // Indexed [x, y]: 0 means still black, and -1 means cleared by FadefromCorner.
        filledItems = new int[rWidth, rHeight];
    }

    void Update()
    {
        Debug.Log(arrayTex.Count);
    }

    /// <summary>
    /// Removing the chosen coordinate means a pixel is never picked twice.
    /// </summary>
    public void RandomFade() {
        if (arrayTex.Count > 0){
            int index = Random.Range(0, arrayTex.Count);
            myTexture.SetPixel(System.Convert.ToInt32(arrayTex[index].x), System.Convert.ToInt32(arrayTex[index].y), new Color(0,255,0,0));
            myTexture.Apply();
            arrayTex.RemoveAt(index);
            StartCoroutine(KeepFading(0.01f));    
        }
    }

    public void FadefromCorner() {
        if (AllFilled() && !fadeEnd) {
            fadeEnd = true;
        }
        // fadeWaiting blocks a new pixel until KeepFading clears it, so pixels appear at most one
        // per 0.02 s however often this is called.
        if(!fadeWaiting && !fadeEnd) {
            if (arrayTex.Count > 0) {
                // The local y holds the column (texture x), and indexItems, kept between calls,
                // holds the row. Traced from a fresh texture, the order is (0,0), (1,0), (0,1),
                // (2,0), (1,1), (0,2), (3,0), so pixels clear in anti-diagonals from the corner.
                int x = 0;
                int y = 0;
                int lineIndex = 0;
                bool done = false;
                while(!done) {
                    if (y > rWidth - 1) {
                        y = 0;
                        indexItems ++;
                    }
                    // Past the last row, the scan restarts at row 0 for the next call, and this
                    // call writes at (0,0).
                    if (indexItems > rHeight - 1) {
                        done = true;
                        indexItems = 0;
                    }
                    else if (filledItems[y, indexItems] == 0) {
                        done = true;
                        // A hit in column 0 ends a diagonal, so the next call starts again from
                        // row 0; any other hit moves the next call to the row below.
                        if (y == 0) {
                            lineIndex = indexItems;
                            indexItems = 0;
                        }
                        else {
                            lineIndex = indexItems;
                            indexItems ++;     
                        }                   
                    }
                    else {
                        y ++;
                        if (y >= rWidth) {
                            indexItems ++;
                            y = 0;
                        }
                    }
                }
                // Since rHeight is positive, this is the same as y < rWidth.
                if (y*rHeight < rHeight*rWidth){
                    myTexture.SetPixel(y, lineIndex , new Color(0,255,0,0));
                    filledItems[y, lineIndex] = -1;
                    myTexture.Apply();
                    StartCoroutine(KeepFading(0.02f));
                    fadeWaiting = true;
                }
            }
        }
    }



    IEnumerator KeepFading(float seconds) {
        yield return new WaitForSeconds (seconds);
        fadeWaiting = false;
    }
    /// <summary>
    /// Walks the whole grid on every call; returns true only when no cell is 0, so an unvisited
    /// cell keeps the fade going.
    /// </summary>
    bool AllFilled() {
        bool filled = true;
        for (int i = 0; i < rWidth; i ++) {
            for (int j = 0; j < rHeight; j ++) {
                if(filledItems[i,j] == 0) {
                    filled = false;
                }
            }
        }
        return filled;
    }



}
