using UnityEngine;


namespace FlightKit
{
    
    /// <summary>
    /// Provides an interface for UI components to raise global game events.
    /// </summary>
    public class UIEventsPublisher : MonoBehaviour 
    {
	public static event GameActions.SimpleAction OnPlayEvent;
    /// <summary>
    /// Static event: every subscriber is notified. It is null when there are none.
    /// </summary>
    public virtual void PublishPlay() { if (OnPlayEvent != null) OnPlayEvent(); }
	

    }
}
