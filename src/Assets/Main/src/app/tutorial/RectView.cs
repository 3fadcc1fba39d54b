/*
 * Dims everything outside a rectangle. Four child quads, Top, Bottom, Left and Right, are scaled
 * and placed to cover the canvas area around _VisibleRect, whose position is its centre. An
 * optional transparent click area over the rectangle forwards its SaveMouseDown CLICK to
 * VIEW_PORT_CLICK, and an optional _ViewSelector is moved and sized onto the rectangle. Inspector
 * buttons build the child objects, and SetRectangle stores a new rectangle. RedrawBackground
 * recomputes every placement and applies the mouse-blocking and render-mode settings.
 */
using Assets.External_Assets.Utils.extensions;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using strange.extensions.signal.impl;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.tutorial {
    using utils;

    public class RectView : UpdateInEditor, IInspectable {
        public enum RenderMode {
            SPRITE, IMAGE
        }

        /// <summary>
        /// Shared by all instances; Start builds it once as a 1x1 black sprite at one pixel per
        /// unit, so it is one unit square.
        /// </summary>
        public static Sprite BlackDefaultSprite;

        public Signal VIEW_PORT_CLICK = new Signal();

        public GameObject Top;
        public GameObject Bottom;
        public GameObject Left;
        public GameObject Right;
        public GameObject _ClickAbleArea;
        public Rect _VisibleRect;

        [Range(0, 1)]
        public float _Alpha = 0.75f;
        public bool _MouseBlock = true;
        public RenderMode _RenderMode = RenderMode.IMAGE;
        public int _SpriteRenderingOrdering = 50;
        public GameObject _ViewSelector;
        public bool _ViewSelectorScaleMode = false;

        public float _ZLayerCollider = -99f;

        private void Start() {
            if (BlackDefaultSprite.IsNullOrDestroyed()) {
                Texture2D texture = new Texture2D(1, 1, TextureFormat.RGB24, false);
                texture.SetPixel(1, 1, Color.black);
                BlackDefaultSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 1f);
            }

            if (!_ClickAbleArea.IsNullOrDestroyed()) {
                // The CLICK listener is attached only here in Start; a click area made afterwards
                // by the inspector button is not connected to VIEW_PORT_CLICK by this code.
                _ClickAbleArea.GetComponent<SaveMouseDown>().CLICK.AddListener(() => { VIEW_PORT_CLICK.Dispatch(); });
            }

            SetDefaultSprite(Top);
            SetDefaultSprite(Bottom);
            SetDefaultSprite(Left);
            SetDefaultSprite(Right);
        }

        private void SetDefaultSprite(GameObject go) {
            var spriteRenderer = go.GetComponent<SpriteRenderer>();
            // Only renderers that have no sprite are filled, so a sprite assigned in the editor is
            // kept.
            if (spriteRenderer != null && spriteRenderer.sprite.IsNullOrDestroyed()) {
                spriteRenderer.sprite = BlackDefaultSprite;
            }
        }

        [ShowAsButton(methodName: "Create Background")]
        public void CreateBackground() {
            Top.DestroySave();
            Bottom.DestroySave();
            Left.DestroySave();
            Right.DestroySave();

            Top = Create("Top");
            Bottom = Create("Bottom");
            Left = Create("Left");
            Right = Create("Right");

            RedrawBackground();
        }

        [ShowAsButton(methodName: "Create ClickAble Area")]
        public void CreateClickAbleArea() {
            _ClickAbleArea.DestroySave();
            _ClickAbleArea = CreateClickAbleArea("ClickAbleArea");

            RedrawBackground();
        }

        private GameObject CreateClickAbleArea(string name) {
            // Image brings a RectTransform, so sizeDelta can be fixed at 1x1 and localScale then
            // equals the area's size. Both renderers are fully transparent, which leaves the
            // collider and SaveMouseDown to catch clicks.
            var go = new GameObject(name, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Image), typeof(SaveMouseDown));
            go.transform.SetParent(transform, false);
            go.GetComponent<SpriteRenderer>().sprite = BlackDefaultSprite;
            go.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
            go.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            return go;
        }

        private GameObject Create(string name) {
            var go = new GameObject(name, typeof(BoxCollider2D), typeof(Image), typeof(SpriteRenderer));
            go.transform.SetParent(transform, false);
            go.GetComponent<SpriteRenderer>().sprite = BlackDefaultSprite;
            // The dimming colour sits on the SpriteRenderer while the Image stays transparent;
            // SetSettings later decides which one shows.
            go.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, _Alpha);
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
            go.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            return go;
        }

        public void SetRectangle(Rect visibleRect) {
            _VisibleRect = visibleRect;
            RedrawBackground();
        }

        public void SetBackgroundActive(bool isActive) {
            gameObject.SetActive(isActive);
        }

        public void RedrawBackground() {
            if (!_ViewSelector.IsNullOrDestroyed()) {
                _ViewSelector.transform.localPosition = new Vector3(_VisibleRect.position.x, _VisibleRect.position.y, _ZLayerCollider);

                if (_ViewSelectorScaleMode)
                {
                    var image = _ViewSelector.GetComponent<Image>();
                    if (image != null)
                    {
                        image.rectTransform.sizeDelta = new Vector2(_VisibleRect.width, _VisibleRect.height);

                        var imagesInChildren = _ViewSelector.GetComponentsInChildren<Image>();
                        
                        if (!imagesInChildren.IsNullOrDestroyed() && imagesInChildren.Length > 0)
                        {
                            // GetComponentsInChildren also returns the selector's own Image first,
                            // so with two or more results the second one is resized; with only
                            // one, the selector's own Image is resized.
                            imagesInChildren[imagesInChildren.Length > 1 ? 1 : 0].rectTransform.sizeDelta = new Vector2(_VisibleRect.width, _VisibleRect.height);
                        }
                    }else    
                    {
                        var spriteRenderer = _ViewSelector.GetComponent<SpriteRenderer>();
                        if (spriteRenderer != null && spriteRenderer.sprite != null)
                        {
                            // Scale is the rectangle size over the texture pixel size; e.g. a
                            // 200x100 rectangle over a 100x100 texture gives scale (2, 1).
                            spriteRenderer.transform.localScale =
                                new Vector3(_VisibleRect.width / spriteRenderer.sprite.texture.width, _VisibleRect.height / spriteRenderer.sprite.texture.height, 1);
                        }
                    }
                }

                var imagesInChildren2 = _ViewSelector.GetComponentsInChildren<Image>();
                if (!imagesInChildren2.IsNullOrDestroyed() && imagesInChildren2.Length > 0) {
                    // Tints the same chosen Image with the dimming alpha, whether or not scale
                    // mode is on.
                    imagesInChildren2[imagesInChildren2.Length > 1 ? 1 : 0].color = new Color(0f, 0f, 0f, _Alpha);
                }

            }

            if (!_ClickAbleArea.IsNullOrDestroyed()) {
                _ClickAbleArea.transform.localPosition = new Vector3(_VisibleRect.position.x, _VisibleRect.position.y, _ZLayerCollider);
                _ClickAbleArea.transform.localScale = new Vector3(_VisibleRect.width, _VisibleRect.height, 1);
            }

            // All four quads must exist. Otherwise the selector and click area are still updated,
            // but the dimming quads are left as they were.
            if (Top.IsNullOrDestroyed() || Bottom.IsNullOrDestroyed() || Right.IsNullOrDestroyed() || Left.IsNullOrDestroyed()) {
                Log.Debug("Pozor treba nasetovat TOP< RIGHT< BOTTOM< LEFT itemy");
                return;
            }

            SetSettings(Top);
            SetSettings(Bottom);
            SetSettings(Left);
            SetSettings(Right);



            // Top spans the full canvas width and reaches from the rectangle's top edge to the
            // canvas top at DEFAULT_HEIGHT/2. E.g. with a canvas height of 1000 and a rectangle
            // centred at y 100 with height 200, the top edge is 200, the quad height is 300 and
            // its centre is 350.
            var size = new Vector3(CanvasScalerCustom.DEFAULT_WIDTH, CanvasScalerCustom.DEFAULT_HEIGHT / 2f - _VisibleRect.position.y - _VisibleRect.height / 2f, 1f);
            Top.transform.localScale = size;

            Top.transform.localPosition = new Vector3(0f,
                _VisibleRect.position.y + _VisibleRect.height / 2f + size.y / 2f,
                _ZLayerCollider);


            //------------------------------------------------


            var sizeBottom = new Vector3(CanvasScalerCustom.DEFAULT_WIDTH, CanvasScalerCustom.DEFAULT_HEIGHT / 2f + _VisibleRect.position.y - _VisibleRect.height / 2f, 1f);
            // Bottom mirrors Top below the rectangle: its height is DEFAULT_HEIGHT/2 + y − h/2,
            // and it is centred half that height below the bottom edge.
            Bottom.transform.localScale = sizeBottom;

            Bottom.transform.localPosition = new Vector3(0f,
                _VisibleRect.position.y - _VisibleRect.height / 2f - sizeBottom.y / 2f,
                _ZLayerCollider);

            //------------------------------------------------

            var sizeLeft = new Vector3(CanvasScalerCustom.DEFAULT_WIDTH / 2f + _VisibleRect.position.x - _VisibleRect.width / 2f, _VisibleRect.height, 1f);
            // Left and Right only span the rectangle's height, so they do not overlap Top and
            // Bottom. Left's width runs from the canvas left edge at −DEFAULT_WIDTH/2 to the
            // rectangle's left edge.
            Left.transform.localScale = sizeLeft;

            Left.transform.localPosition = new Vector3(_VisibleRect.position.x - _VisibleRect.width / 2f - sizeLeft.x / 2f,
                _VisibleRect.position.y,
                _ZLayerCollider);

            //------------------------------------------------

            var sizeRight = new Vector3(CanvasScalerCustom.DEFAULT_WIDTH / 2f - _VisibleRect.position.x - _VisibleRect.width / 2f, _VisibleRect.height, 1f);
            // Right's width runs from the rectangle's right edge to +DEFAULT_WIDTH/2.
            Right.transform.localScale = sizeRight;

            Right.transform.localPosition = new Vector3(_VisibleRect.position.x + _VisibleRect.width / 2f + sizeRight.x / 2f,
                _VisibleRect.position.y,
                _ZLayerCollider);
        }

        /// <summary>
        /// With _MouseBlock on, the collider and the Image raycast target stay on, so clicks on the
        /// dimmed area are caught by the quads for both physics mouse events and UI raycasts. IMAGE
        /// mode shows the dimming through the Image. SPRITE mode shows it through the
        /// SpriteRenderer and keeps the Image enabled but transparent, so it can still take UI
        /// raycasts.
        /// </summary>
        private void SetSettings(GameObject go) {
            go.GetComponent<BoxCollider2D>().enabled = _MouseBlock;
            go.GetComponent<Image>().raycastTarget = _MouseBlock;
            if (_RenderMode == RenderMode.IMAGE) {
                go.GetComponent<SpriteRenderer>().enabled = false;
                go.GetComponent<SpriteRenderer>().sortingOrder = _SpriteRenderingOrdering;
                go.GetComponent<Image>().enabled = true;
                go.GetComponent<Image>().color = new Color(0f, 0f, 0f, _Alpha);
            } else {
                go.GetComponent<SpriteRenderer>().enabled = true;
                go.GetComponent<Image>().enabled = true;
                go.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
                go.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, _Alpha); ;
            }
        }
    }
}
