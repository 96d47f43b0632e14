/*
 * Declares RewardGetHero, an internal class with no members, in namespace Assets.Scripts.GameData.
 */
namespace Assets.Scripts.GameData
{
    class RewardGetHero
    {
    }
}
