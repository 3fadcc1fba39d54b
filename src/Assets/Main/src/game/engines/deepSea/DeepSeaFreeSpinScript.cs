/*
 * Shows the free-spin counter panel and animates its number. Show slides the panel up from 800
 * units below over 0.5 s, but only when the panel was inactive; if it is already visible, Show
 * just snaps it to the origin. Hide parks the panel back at -800, so the next Show slides in from
 * there.
 */
using Assets.External_Assets.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.deepSea
{
    public class DeepSeaFreeSpinScript : MonoBehaviour
    {
        public Text Text;

        // Use this for initialization
        private void Start()
        {

        }

        // Update is called once per frame
        private void Update()
        {

        }

        public void SetSpins(int spins)
        {
            Text.GetComponent<TextHelper>().SetNumberWithAnimation(spins, 0.4f, 0f, null);
        }

        public void Show()
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
                gameObject.transform.localPosition = new Vector3(0f, -800f, 0f);
                gameObject.transform.DOLocalMove(new Vector3(0f, 0f, 0f), 0.5f);
            }
            else
            {
                gameObject.transform.localPosition = Vector3.zero;
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            gameObject.transform.localPosition = new Vector3(0f, -800f, 0f);
        }
    }
}
