/*
 * Animates a grid texture atlas by moving the _MainTex offset and scale on the SpriteRenderer's
 * shared material. Start fills one lookup entry per cell. Each update then picks the cell
 * GetTime() times fps, modulo totalCells, and writes it to the material only when the cell has
 * changed.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteSheetShaderUV : UpdateInEditor
{
    public const string _MainTex = "_MainTex";

    public int colCount = 4;
    public int rowCount = 4;
    public int totalCells = 16;
    public int fps = 30;
    private int m_lastIndex = -1;
    public int rowNumber;
    public int colNumber;

    private SpriteRenderer m_Renderer;
    private AtlasPosition[] lookUpTable;
    void Start()
    {
        m_Renderer = GetComponent<SpriteRenderer>();

        lookUpTable = new AtlasPosition[totalCells];
        for (int i = 0; i < lookUpTable.Length; i++)
        {
            AtlasPosition position = new AtlasPosition();
            var uvFactorX = (1.0f / colCount);
            var uvFactorY = (1.0f / rowCount);
            var div = new Vector2(uvFactorX, uvFactorY);
            var index = i;
            var colIndex = index % colCount;
            index = index / colCount;
            var rowIndex = index;
            float xOffset = (colIndex + colNumber) * div.x;
            // Cells count left to right and top to bottom from colNumber and rowNumber, with V
            // flipped from the top. E.g. in a 4x4 grid, cell 5 is column 1, row 1, with offset
            // (0.25, 0.5) and size (0.25, 0.25).
            float yOffset = 1.0f - div.y - (rowIndex + rowNumber) * div.y;
            position._Offset = new Vector2(xOffset, yOffset);
            position._Size = div;
            lookUpTable[i] = position;
        }
    }

    protected override void Update2()
    {
        int index = (int)(GetTime() * fps) % totalCells;

        if (index != m_lastIndex)
        {
            m_Renderer.sharedMaterial.SetTextureOffset(_MainTex, lookUpTable[index]._Offset);
            m_Renderer.sharedMaterial.SetTextureScale(_MainTex, lookUpTable[index]._Size);

            m_lastIndex = index;
        }
    }
}

class AtlasPosition
{
    public Vector2 _Offset;
    public Vector2 _Size;
}
