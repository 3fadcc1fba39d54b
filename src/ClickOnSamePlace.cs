using UnityEngine;

public class ClickOnSamePlace
{
    public strange.extensions.signal.impl.Signal SIGNAL_CLICK = new strange.extensions.signal.impl.Signal();

    /// <summary>
    /// Pixels of allowed pointer movement.
    /// </summary>
    private const float MAX_LENGTH = 5; //Pixel shift
    private const float MAX_TIME = 0.2f; //Seconds how long should be all process

}
