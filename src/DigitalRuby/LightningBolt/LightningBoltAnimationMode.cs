/*
 * Defines the four animation modes available to a lightning bolt effect.
 */
namespace DigitalRuby.LightningBolt
{
    public enum LightningBoltAnimationMode
    {
        None,
        Random,
        Loop,
        PingPong
    }
}
