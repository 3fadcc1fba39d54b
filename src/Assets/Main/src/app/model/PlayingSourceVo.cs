/*
 * Pairs an AudioSource with a string Id, which starts as an empty string rather than null.
 */
using UnityEngine;

namespace Assets.Main.src.app.model
{
    public class PlayingSourceVo
    {
        public AudioSource Source;
        public string Id = string.Empty;
    }
}
