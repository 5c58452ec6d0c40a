using System.Collections.Generic;
using Data;

namespace Game
{
    /// <summary>
    /// The players of the battle being loaded, one list a team; whoever starts the battle fills it.
    /// </summary>
    public static class TeamsInfo
    {
        public class UnitParams
        {
            public UnitsInfo.Unit Unit;
            public string PlayerName;
        }

        public class Teammate
        {
            public bool IsLocal;
            public UnitParams unitParams;
        }

        public static List<List<Teammate>> Teams = new List<List<Teammate>>();
    }
}
