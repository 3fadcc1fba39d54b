/*
 * Gives a MonoBehaviour type one shared instance: first access looks for an existing T and,
 * failing that, creates a GameObject named [@TypeName] with T added. Both properties use one
 * cached field.
 */
using UnityEngine;


namespace RenbeVik.Samples
{
	public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T singleton;

		public static bool IsInstanceValid()
		{
			return singleton != null;
		}

		private void Reset()
		{
			// Reset runs when the component is added or reset in the editor, renaming its
			// GameObject to the type name.
			name = typeof(T).Name;
		}

		public static T Instance
		{
			get
			{
				// With T constrained to MonoBehaviour this uses Unity's null comparison, so a
				// destroyed instance counts as missing and is found or recreated.
				if (singleton == null)
				{
					singleton = (T) FindObjectOfType(typeof(T));
					if (singleton == null)
					{
						GameObject go = new GameObject();
						go.name = "[@" + typeof(T).Name + "]";
                        singleton = (T)go.AddComponent(typeof(T));
					}
				}

				return singleton;
			}
		}

        //anti pattern, kvoli tomuto
        public static T instance
        {
            get
            {
                if (singleton == null)
                {
                    singleton = (T)FindObjectOfType(typeof(T));
                    if (singleton == null)
                    {
                        GameObject go = new GameObject();
                        go.name = "[@" + typeof(T).Name + "]";
                        singleton = (T)go.AddComponent(typeof(T));
                    }
                }

                return singleton;
            }
        }
    }
}
