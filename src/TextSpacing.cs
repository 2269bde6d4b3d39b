using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Line information about the character index.
/// Line信息关于文字索引
/// </summary>
public class Line
{
    /// <summary>
    /// Start the character index of the whole string.
    /// 起始文字索引整个字符串。
    /// </summary>
    private int _startVertexIndex;
    /// <summary>
    /// End index of character string.
    /// 结束索引的字符串。
    /// </summary>
    private int _endVertexIndex;
    /// <summary>
    /// The total number of characters.
    /// 总的文字数。
    /// </summary>
    private int _vertexCount;

    /// <summary>
    /// Initializes a new instance of the <see cref="Line"/> class.
    /// 初始化一个新实例的<seealso cref="Line"/>类。
    /// </summary>
    /// <param name='startVertexIndex'>
    /// Start vertex index.
    /// </param>
    /// <param name='length'>
    /// Length string.
    /// </param>
    public Line(int startVertexIndex, int length)
    {
        _startVertexIndex = startVertexIndex;
        // Six stream vertices per character, two triangles each. A length of 3 from 0 ends at 17
        // with 18 vertices.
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

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{

    public float _textSpacing = 1;


    #region Modify Mesh

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0)
        {
            return;
        }

        Text _text = GetComponent<Text>();
        if (_text == null)
        {
            Debug.LogError("Missing Text component");
            return;
        }
        List<UIVertex> vertexs = new List<UIVertex>();
        vh.GetUIVertexStream(vertexs);
        var indexCount = vh.currentIndexCount;


        string[] paragraph = _text.text.Split('\n');
        Line[] lines = new Line[paragraph.Length];

        // Every line but the last counts one extra character for its newline. This assumes each
        // character, including spaces and newlines, emits one quad; rich-text tags or characters
        // without a quad shift every later line.
        for (int i = 0; i < lines.Length; i++)
        {
            //如果是最后，减1是因为文字与文字之间有间隔段
            if (i == 0)
            {
                lines[i] = new Line(0, paragraph[i].Length + 1);
            }
            else if (i > 0 && i < lines.Length - 1)
            {
                lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, paragraph[i].Length + 1);
            }
            else
            {
                lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, paragraph[i].Length);
            }
        }

        UIVertex vert;
        for (var f = 0; f < lines.Length; f++)
        {
            //因为文字与文字之间有间隔段，处理掉前几个顶点坐标。
            for (var i = lines[f].StartVertexIndex + 6; i <= lines[f].EndVertexIndex; ++i)
            {
                // Skips indexes past the stream, as happens when the text yields fewer quads than
                // characters.
                if (i < 0 || i >= vertexs.Count)
                    continue;

                vert = vertexs[i];
                vert.position += new Vector3(_textSpacing * ((i - lines[f].StartVertexIndex) / 6), 0, 0);
                vertexs[i] = vert;

                // Maps a stream index to the 4-vertex quad. Stream positions 0, 1 and 2 are quad
                // vertices 0, 1 and 2, and position 4 is quad vertex 3. Positions 3 and 5 repeat
                // vertices already set.
                if (i % 6 <= 2)
                    vh.SetUIVertex(vert, (i / 6) * 4 + i % 6);

                if (i % 6 == 4)
                    vh.SetUIVertex(vert, (i / 6) * 4 + i % 6 - 1);
            }
        }
    }

    #endregion
}
