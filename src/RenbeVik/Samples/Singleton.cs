/*
 * Lazily creates one instance of T per closed type with its parameterless constructor on first
 * access; Instance and instance share the same static field, so both return the same object.
 */
namespace RenbeVik.Samples
{
    public abstract class Singleton<T> where T : new()
    {
	    private static T singleton;

	    public static T Instance
	    {
		    get
		    {
			    if (singleton == null)
			    {
				    singleton = new T();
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
                    singleton = new T();
                }

                return singleton;
	        }
        }
    }
}
