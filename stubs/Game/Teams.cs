// Stand-in for the game's teams: TeamIndex, TeamComponent and TeamMask.
using UnityEngine;

namespace RoR2
{
    /// <summary>
    /// The game's TeamIndex also has Lunar and Void teams, which this stub leaves out.
    /// </summary>
    public enum TeamIndex
    {
        None = -1,
        Neutral,
        Player,
        Monster
    }

    public class TeamComponent : MonoBehaviour
    {
        [SerializeField]
        private TeamIndex _teamIndex;

        public TeamIndex teamIndex
        {
            get { return _teamIndex; }
            set { _teamIndex = value; }
        }
    }

    public struct TeamMask
    {
        private int bits;

        // Every team but the given one.
        public static TeamMask GetEnemyTeams(TeamIndex teamIndex)
        {
            TeamMask mask = new TeamMask { bits = (1 << 3) - 1 };
            if (teamIndex >= 0)
            {
                mask.bits &= ~(1 << (int)teamIndex);
            }
            return mask;
        }

        public bool HasTeam(TeamIndex teamIndex)
        {
            return teamIndex >= 0 && (bits & (1 << (int)teamIndex)) != 0;
        }
    }
}
