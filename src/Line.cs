/*
 * Records a vertex range that uses six vertices per unit of length.
 */
using UnityEngine;

public class Line
{
    private int _startVertexIndex;
    private int _endVertexIndex;
    private int _vertexCount;

    public Line ( int startVertexIndex, int length )
    {
        _startVertexIndex = startVertexIndex;

        // The end index is inclusive: start 12 with length 2 gives count 12 and end 23.
        _endVertexIndex = length * 6 - 1 + startVertexIndex;

        _vertexCount = length * 6;
    }

    public int StartVertexIndex
    {
        get { return _startVertexIndex; }
    }

    public int EndVertexIndex
    {
        get { return _endVertexIndex; }
    }

    public int VertexCount
    {
        get { return _vertexCount; }
    }
}
