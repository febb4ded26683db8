/*
 * Local sign-awards record with id, type, platform code, a start/end pair and two object lists for
 * awards and re-sign demands, built from the server record or explicit values.
 */
namespace LANTAVAN.Server.Core.LocalData
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class SignAwardsLocal : LocalObject
    {
        public SignAwardsLocal()
        {
        }

        /// <summary>
        /// This constructor does not call Translate, so ObjectId, CreatedAt and UpdatedAt stay
        /// unset.
        /// </summary>
        public SignAwardsLocal(ServerData.SignAwardsServer signAwards)
        {
            SignId = signAwards.SignId;
            Type = signAwards.Type;
            PlatOS = signAwards.PlatOS;
            Start = signAwards.Start;
            End = signAwards.End;
            Awards = signAwards.Awards != null ?
                     new List<object>(signAwards.Awards) : new List<object>();
            ReSignDemand = signAwards.ReSignDemand != null ?
                     new List<object>(signAwards.ReSignDemand) : new List<object>();
        }

        public SignAwardsLocal(int signId, int type, int platOS, long start, long end, List<object> awards, List<object> resignDemand)
        {
            SignId = signId;
            Type = type;
            PlatOS = platOS;
            Start = start;
            End = end;
            // Both constructors copy the lists, so callers may reuse theirs; null becomes an empty
            // list.
            Awards = awards != null ?
                     new List<object>(awards) : new List<object>();
            ReSignDemand = resignDemand != null ?
                     new List<object>(resignDemand) : new List<object>();
        }

        public int SignId { get; set; }

        public int Type { get; set; }

        public int PlatOS { get; set; }

        /// <summary>
        /// Start and End are long values copied as given; nothing here checks that Start precedes
        /// End.
        /// </summary>
        public long Start { get; set; }

        public long End { get; set; }

        public List<object> Awards { get; set; }

        public List<object> ReSignDemand { get; set; }
    }
}
