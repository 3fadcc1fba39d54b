/*
 * Pools highlight objects and particle sheets for book positions. AddPosition reparents the next
 * selector object under a transform, and AddEffect moves the next particle sheet there and plays
 * it. Clear returns every object under this component, hides it and resets both counters.
 */
using UnityEngine;

namespace Assets.Main.src.game.engines.books
{
	public class BookSelector : MonoBehaviour {

		public GameObject[] _BookSelector;
		public SpriteSheet[] _BookParticle;

		int m_index = 0;
		int m_indexParticle = 0;

		public BookSelector() {
			
		}

		public void AddEffect(Transform trans)
		{
			_BookParticle[m_indexParticle].gameObject.transform.SetParent (trans);
			_BookParticle[m_indexParticle].gameObject.transform.localPosition = new Vector3(0,0,0);
			_BookParticle[m_indexParticle].gameObject.SetActive (true);
			_BookParticle [m_indexParticle].GotoAndPlay (0);
			m_indexParticle++;
			// Particles wrap around: with 3 sheets the indices run 0, 1, 2, 0, so a fourth effect
			// reuses the first sheet.
			if (m_indexParticle > (_BookParticle.Length - 1))
				m_indexParticle = 0;
		}

		public void AddPosition(Transform trans)
		{
			if (m_index <= (_BookSelector.Length - 1)) {		// pocet
				_BookSelector [m_index].transform.SetParent (trans,false);
				_BookSelector [m_index].transform.localPosition = new Vector3 (0, 0, 0);
				_BookSelector [m_index].SetActive (true);
			}
			// The index keeps growing past the array's end, so calls beyond _BookSelector.Length
			// show nothing until Clear resets it.
			m_index++;
		}

		public void Clear()
		{
			m_index = 0;
			m_indexParticle = 0;
			for (int i = 0 ; i < _BookSelector.Length; i++) {
				GameObject obj = _BookSelector [i];
				obj.transform.SetParent (transform,false);	
				obj.SetActive (false);
			}
			for (int i = 0 ; i < _BookParticle.Length; i++) {
				GameObject obj = _BookParticle [i].gameObject;
				obj.transform.SetParent (transform,false);	
				obj.SetActive (false);
			}
		}
	}
}
