/*
 * Declares an empty class that has only a parameterless constructor and holds no state.
 */
using UnityEngine;


namespace Assets.scripts.com.sellelio.pk.workthead
{
    class WorkThead
    {
        public WorkThead()
        {
        }
    }
}
