/*
 * Parses a text map asset into a grid of integer tile codes plus start and end coordinates, and
 * works out which adjacent tiles share each tile's code. readFile must run first, since GetMap and
 * GetNeighbourOrientation read the arrays it fills.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MapReader : MonoBehaviour
{
    [SerializeField]
    TextAsset mapFile;
    int[,] cells;
    Vector2 endPosition;
    List<Vector2> startPosition = new List<Vector2>();
    int height = -1;
    int width = -1;

    /// <summary>
    /// Lines whose trimmed length equals width are map rows, stored with the line index as the
    /// second array index and columns reversed. Row "0123" of width 4 puts 3 at [0, i] and 0 at [3,
    /// i]. Every other line is an "x,y" pair: the last line is the end position and earlier ones
    /// are starts. A row on a line at or past height throws.
    /// </summary>
    public void readFile(int width, int height)
    {
        this.width = width;
        this.height = height;
        if (mapFile == null)
        {
            Debug.LogError("Please insert map in the grid prefab");
            return;
        }
        cells = new int[width, height];
        String row;
        int index;
        // TrimEnd drops trailing newlines, so the end position stays the last element.
        string[] sArray = mapFile.text.TrimEnd().Split("\n".ToCharArray());
        for (int i = 0; i < sArray.Length; i++)
        {
            row = sArray[i].ToString().Trim();
            if (row.Length == width)
            {
                index = 0;
                foreach (char c in row)
                {
                    cells[row.Length - index - 1, i] = (int)char.GetNumericValue(c);
                    index++;
                }
            }
            else
            {
                if (i == sArray.Length - 1)
                {
                    string[] splitter = sArray[i].Split(",".ToCharArray());
                    Vector2 endPos = new Vector2(float.Parse(splitter[0]), float.Parse(splitter[1]));
                    endPosition = endPos;
                }
                else
                {
                    string[] splitter = sArray[i].Split(",".ToCharArray());
                    Vector2 startPos = new Vector2(float.Parse(splitter[0]), float.Parse(splitter[1]));
                    startPosition.Add(startPos);
                }
            }

        }
    }

    /// <summary>
    /// Each tile lists the same-coded tiles beside it, reporting the i-1 side as 'R', i+1 as 'L',
    /// j-1 as 'U' and j+1 as 'D'. Edges add nothing, so a list holds 0 to 4 letters.
    /// </summary>
    List<char>[,] GenerateTextureNeighbours(int width, int height)
    {
        List<char>[,] list = new List<char>[width, height];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                list[i, j] = new List<char>();
                if (i > 0 && cells[i - 1, j] == cells[i, j])
                {
                    list[i, j].Add('R');
                }
                if (i < width - 1 && cells[i + 1, j] == cells[i, j])
                {
                    list[i, j].Add('L');
                }
                if (j > 0 && cells[i, j - 1] == cells[i, j])
                {
                    list[i, j].Add('U');
                }
                if (j < height - 1 && cells[i, j + 1] == cells[i, j])
                {
                    list[i, j].Add('D');
                }

            }
        }
        return list;
    }

    public int[,] GetMap()
    {
        return cells;
    }

    public List<char>[,] GetNeighbourOrientation()
    {
        // Builds new lists on every call.
        return GenerateTextureNeighbours(width, height);
    }

    public List<Vector2> GetStartList()
    {
        return startPosition;
    }

    public Vector2 GetEndPosition()
    {
        return endPosition;
    }
}
