/*
 * Keeps an in-game button attached to a world object by configuring its MovingWithObject.
 */
using Assets.Main.src.app.model;
using Assets.Main.src.app.utils;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;

namespace Assets.Main.src.app.screens.cityBuilder.view
{
	public class InGameButton :MonoBehaviour
	{
		public SaveMouseDown _SaveMouseDown;
		
		public string _UniqId;
		public void SetTarget(GameObject target, float OffsetY, ScrollRect scrollRect)
		{
			// Falls back to the component on this GameObject when the field was not assigned in
			// the inspector.
			if (_MovingWithObject == null)
			{
				_MovingWithObject = this.GetComponent<MovingWithObject>();
			}
			
			_MovingWithObject.SetTarget(target);
			_MovingWithObject.SetScrollContainer(scrollRect);
			_MovingWithObject._Offset.y = OffsetY;
			_MovingWithObject.Refresh();
		}
		
		public MovingWithObject _MovingWithObject;
	}
}
