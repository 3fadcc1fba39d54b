/*
 * Serializable value object pairing a colour with a list of integer path entries; the one-argument
 * constructor sets only Path and leaves Color at its default struct value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Main.src.game.common
{
    //beaware migration made to newtinsoft!!!

    [System.Serializable]
    public class LineDefinitionVo
    {
        public Color Color;
        public List<int> Path;

        public LineDefinitionVo(List<int> path)
        {
            Path = path;
        }
        
        public LineDefinitionVo(Color color, List<int> path)
        {
            Path = path;
            Color = color;
        }
    }
}
