using System.Collections.Generic;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines
{
    /// <summary>
    /// One reel. _valecItems holds the visible rows plus one hidden item above (index 0) and one
    /// below, so row r of a line path is _valecItems[r + 1]. While it turns, the items entering
    /// the reel take their types from _rotateItemsTypes in turn; after Stop the next items are
    /// the ones given to SetLastItems, and the reel halts once they fill the visible rows, top to
    /// bottom, then dispatches SignalRotationFinished. A negative speed turns the reel upwards,
    /// which lands the same items in reverse order.
    /// </summary>
    public class ValecScript : MonoBehaviour
    {
        public Signal<ValecScript> SignalRotationFinished = new Signal<ValecScript>();
        public Signal<IValecItemScript> SignalValecItemClick = new Signal<IValecItemScript>();

        public List<int> _rotateItemsTypes = new List<int>();
        public List<IValecItemScript> _valecItems = new List<IValecItemScript>();
        public List<IValecItemScript> _staticItems = new List<IValecItemScript>();

        /// <summary>
        /// Items passed per second; may be changed while the reel turns.
        /// </summary>
        public int _speed;

        private readonly List<int> _lastItems = new List<int>();
        private readonly Queue<int> _stopTypes = new Queue<int>();
        private int _itemHeight;
        private int _visibleCount;
        private int _rotateIndex;
        private float _offset;
        private bool _isRotating;
        private bool _isStopping;

        /// <summary>
        /// Builds the items from the prefab at itemPrefabPath on the first call; later calls reuse
        /// them. The visible rows show the last items, or in generator mode item i shows
        /// _rotateItemsTypes[i], so a generator can lay out a grid without turning the reel.
        /// </summary>
        public void Init(string itemPrefabPath, int itemHeight, int maximumRotationStep = 4, bool showClipingBar = false, bool isGeneratorMode = false)
        {
            _itemHeight = itemHeight;
            _visibleCount = maximumRotationStep;
            if (_valecItems.Count != _visibleCount + 2)
            {
                foreach (var item in _valecItems) Destroy(item.Item);
                foreach (var item in _staticItems) Destroy(item.Item);
                _valecItems.Clear();
                _staticItems.Clear();
                var prefab = Resources.Load<GameObject>(itemPrefabPath);
                for (var i = 0; i < _visibleCount + 2; i++)
                {
                    _valecItems.Add(CreateItem(prefab));
                }
                for (var i = 0; i < _visibleCount; i++)
                {
                    var staticItem = CreateItem(prefab);
                    staticItem.SetIsStatic(true);
                    staticItem._type = 0;
                    staticItem.Item.transform.localPosition = new Vector3(0f, RowY(i + 1), 0f);
                    staticItem.Item.SetActive(false);
                    _staticItems.Add(staticItem);
                }
            }

            _isRotating = false;
            _isStopping = false;
            _offset = 0f;
            _rotateIndex = 0;
            for (var i = 0; i < _valecItems.Count; i++)
            {
                bool visible = i >= 1 && i <= _visibleCount;
                if (!isGeneratorMode && visible && i <= _lastItems.Count)
                    _valecItems[i].SetType(_lastItems[i - 1]);
                else if (_rotateItemsTypes.Count > 0)
                    _valecItems[i].SetType(_rotateItemsTypes[i % _rotateItemsTypes.Count]);
            }
            Layout();
        }

        public void SetLastItems(List<int> lastItems)
        {
            _lastItems.Clear();
            _lastItems.AddRange(lastItems);
        }

        public void Rotate(int speed)
        {
            _speed = speed;
            _rotateIndex = 0;
            _stopTypes.Clear();
            _isStopping = false;
            _isRotating = true;
        }

        public void Stop()
        {
            if (!_isRotating || _isStopping)
                return;

            // Entering items fill the reel from the side it turns from, so the bottom row is fed
            // first and one more item closes the reel above it.
            var final = new List<int>();
            for (var row = 0; row < _visibleCount; row++)
            {
                final.Add(row < _lastItems.Count ? _lastItems[row] : NextRotateType(_valecItems[row + 1]._type));
            }
            for (var row = _visibleCount - 1; row >= 0; row--)
            {
                _stopTypes.Enqueue(final[row]);
            }
            _stopTypes.Enqueue(NextRotateType(_valecItems[0]._type));
            _isStopping = true;
        }

        public IValecItemScript PinItemToStatic(IValecItemScript valecItem)
        {
            var staticItem = _staticItems[_valecItems.IndexOf(valecItem) - 1];
            staticItem.Item.SetActive(true);
            staticItem.SetType(valecItem._type);
            return staticItem;
        }

        public void ClearStaticItems()
        {
            foreach (var staticItem in _staticItems)
            {
                staticItem._type = 0;
                staticItem.Item.SetActive(false);
            }
        }

        private void Update()
        {
            if (!_isRotating)
                return;

            float step = Mathf.Abs(_speed) * Time.deltaTime;
            while (_isRotating && _offset + step >= 1f)
            {
                step -= 1f - _offset;
                _offset = 0f;
                Shift();
            }
            if (_isRotating)
                _offset += step;
            Layout();
            if (!_isRotating)
                SignalRotationFinished.Dispatch(this);
        }

        /// <summary>
        /// Moves every item one row on; the item that leaves the reel comes back on the other side
        /// with the next type.
        /// </summary>
        private void Shift()
        {
            IValecItemScript entering;
            if (_speed >= 0)
            {
                entering = _valecItems[_valecItems.Count - 1];
                _valecItems.RemoveAt(_valecItems.Count - 1);
                _valecItems.Insert(0, entering);
            }
            else
            {
                entering = _valecItems[0];
                _valecItems.RemoveAt(0);
                _valecItems.Add(entering);
            }

            entering.SetType(_isStopping ? _stopTypes.Dequeue() : NextRotateType(entering._type));
            if (_isStopping && _stopTypes.Count == 0)
            {
                _isStopping = false;
                _isRotating = false;
            }
        }

        private int NextRotateType(int currentType)
        {
            if (_rotateItemsTypes.Count == 0)
                return currentType;
            return _rotateItemsTypes[_rotateIndex++ % _rotateItemsTypes.Count];
        }

        private float RowY(int index)
        {
            return ((_visibleCount + 1) / 2f - index) * _itemHeight;
        }

        private void Layout()
        {
            float shift = (_speed >= 0 ? -_offset : _offset) * _itemHeight;
            for (var i = 0; i < _valecItems.Count; i++)
            {
                _valecItems[i].Item.transform.localPosition = new Vector3(0f, RowY(i) + shift, 0f);
            }
        }

        private IValecItemScript CreateItem(GameObject prefab)
        {
            var go = Instantiate(prefab, transform);
            go.SetActive(true);
            var item = go.GetComponent<IValecItemScript>();
            item.Item = go;
            var button = go.GetComponent<Button>();
            if (button != null)
                button.onClick.AddListener(() => SignalValecItemClick.Dispatch(item));
            return item;
        }
    }
}
