/*
 * Flies a floating image from its current position onto a reel item and turns that item into a
 * Joker when it lands. Each move spins the image a full turn, pulses its scale and moves it to the
 * item over 0.5 s. When the move completes, MoveComplete sets the item to Joker and hides the
 * image. Before each new move, the item targeted last is set back to the type it had when it was
 * targeted, so only one item at a time shows the moving Joker. SetPosition clears that memory, so
 * a new run should start with it.
 */
using DG.Tweening;
using UnityEngine;
using Assets.External_Assets.Utils.screenshot;
using Assets.Main.src.app.components;
using Assets.External_Assets.Utils;
using Assets.Main.src.app.model;

namespace Assets.Main.src.game.engines.jokerStrong
{
    public class JokerStrongFGAnimScript : MonoBehaviour
    {
        public GameObject Image;

        /// <summary>
        /// Item targeted by the last MoveToItem call. It is reset to prewType on the next move, or
        /// forgotten by SetPosition.
        /// </summary>
        private JokerStrongValecItemScript prewItem;

        /// <summary>
        /// Type prewItem had before it was targeted. MoveToItem reads this only while prewItem is
        /// non-null.
        /// </summary>
        private int prewType = JokerStrongSymbols.Joker;


        // Use this for initialization
        void Start()
        {
        }

        public void SetPosition(Vector3 position)
        {
            // With prewItem cleared, the next MoveToItem restores nothing. Items touched in an
            // earlier run therefore keep their current type.
            prewItem = null;
            prewType = JokerStrongSymbols.Joker;
            Image.transform.position = position;
        }

        public void MoveToItem(JokerStrongValecItemScript item)
        {
            //vratim predchadzajucu
            if (prewItem != null)
            {
                // By now MoveComplete has usually turned this item into a Joker, so this reverts
                // it to its own symbol.
                prewItem.SetType(prewType);
            }
            prewItem = item;
            // Captured before the tween starts, because MoveComplete later overwrites the item's
            // type with Joker.
            prewType = item._type;

            Image.SetActive(true);

            //vrtim doprava alebo dolava
            Vector3 dif = (item.transform.position - Image.transform.position);
            // A horizontal offset under 0.2 units counts as a vertical move and flips the image
            // around X. Any other offset spins it around Y. For example, dif (0.1, 1.5) gives a
            // -360° X turn, and dif (-2, 0) gives a +360° Y turn.
            if (System.Math.Abs(dif.x) < 0.2f)
            {
                if (dif.y > 0)
                {
                    // Rotation is reset before each tween so that a full relative turn always ends
                    // upright.
                    Image.transform.rotation = Quaternion.identity;
                    Image.transform.DORotate(new Vector3(-360, 0, 0), 0.5f, RotateMode.LocalAxisAdd);
                }
                else
                {
                    Image.transform.rotation = Quaternion.identity;
                    Image.transform.DORotate(new Vector3(360, 0, 0), 0.5f, RotateMode.LocalAxisAdd);
                }
            }
            else if (dif.x > 0)
            {
                Image.transform.rotation = Quaternion.identity;
                Image.transform.DORotate(new Vector3(0, -360, 0), 0.5f, RotateMode.LocalAxisAdd);
            }
            else
            {
                Image.transform.rotation = Quaternion.identity;
                Image.transform.DORotate(new Vector3(0, 360, 0), 0.5f, RotateMode.LocalAxisAdd);
            }

            // Grows to 1.2 over 0.25 s and yoyos back once, for 0.5 s in total, which matches the
            // move duration.
            Image.transform.DOScale(1.2f, 0.25f).SetLoops(2, LoopType.Yoyo);

            Image.transform.DOMove(item.transform.position, 0.5f).OnComplete(() => MoveComplete(item));
        }

        private void MoveComplete(JokerStrongValecItemScript item)
        {
            item.SetType(JokerStrongSymbols.Joker);
            Image.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
