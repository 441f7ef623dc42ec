// Stand-in for Unity's Standard Assets image effects: the game only has `using UnityStandardAssets.ImageEffects;`,
// so this placeholder type exists only to make the namespace exist; nothing uses it.
namespace UnityStandardAssets.ImageEffects
{
    public static class ImageEffectsPlaceholder
    {
    }
}
