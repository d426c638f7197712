/*
 * Callback shape for an animation change, passing the template that changed.
 */
namespace IxvaBex.NWN2.Data.Templates
{
    public delegate void AnimationChangedHandler(INWN2Template cTemplate);
}
