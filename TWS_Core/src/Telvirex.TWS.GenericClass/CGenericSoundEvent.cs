namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// A sound the applications of a device's user play, such as the ring tone of an agent's device.
    /// </summary>
    public class CGenericSoundEvent
    {
        public CGenericSoundEvent()
        {
        }

        public CGenericSoundEvent(string sound)
        {
            m_sound = sound;
        }

        public string m_sound;
    }
}
