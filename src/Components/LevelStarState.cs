/*
 * Lists the three states a level star can be in.
 */
namespace Components
{
    public enum LevelStarState
    {
        Locked,
        NotGained,
        Gained
    }
}
