/*
 * Two kinds, each with a description key: Total as 0, which is the default, and Teil as 1.
 */
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public enum LieferscheinPositionTyp
    {
        [LocalizedDescription("total")]
        Total = 0,
        [LocalizedDescription("part")]
        Teil = 1,
    }
}
