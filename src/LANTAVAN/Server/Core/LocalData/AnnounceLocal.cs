/*
 * Holds a local copy of an announcement, filled either from an AnnounceServer or from separate
 * values, and pairs its Start and End times, given in seconds, with matching DateTime values. Only
 * the Start and End setters compute StartDate and EndDate, so both constructors assign the times
 * through those setters.
 */
using System;
using LANTAVAN.Server.Core.ServerData;

namespace LANTAVAN.Server.Core.LocalData
{
    [Serializable]
    public class AnnounceLocal : LocalObject
    {
        /// <summary>
        /// Backing values for Start and End, counted in seconds from 1970-01-01 00:00:00.
        /// </summary>
        private long _start;
        private long _end;
        /// <summary>
        /// Written by the Start and End setters. Assigning these fields directly leaves Start and
        /// End unchanged. After the parameterless constructor they stay default(DateTime) until
        /// Start or End is set.
        /// </summary>
        public DateTime StartDate;
        public DateTime EndDate;

        public AnnounceLocal()
        { 
        }

        public AnnounceLocal(AnnounceServer announce )
        {
            AnnounceId = announce.AnnounceId;
            PlatOS = announce.PlatOS;
            Title = announce.Title;
            Needtitle = announce.Needtitle;
            Content = announce.Content;
            Needtitle = announce.Needtitle;
            Type = announce.Type;
            PublishType = announce.PublishType;
            PublishTime = announce.PublishTime;
            Showtype = announce.Showtype;
            Start = announce.Start;
            End = announce.End;
        }
             

        public AnnounceLocal(int announceId, int platOS, string title, bool needtitle, string content, int type, int publishType, long publishTime, int showType,long start,long end)
        {
            AnnounceId = announceId;
            PlatOS = platOS;
            Title = title;
            Needtitle = needtitle;
            Content = content;
            Type = type;
            PublishType = publishType;
            PublishTime = publishTime;
            Showtype = showType;
            Start = start;
            End = end;
        }

        public int AnnounceId { get; set; }
        public int PlatOS { get; set; }
        public string Title { get; set; }
        public bool Needtitle { get; set; }
        public string Content { get; set; }
        public int Type { get; set; }
        public int PublishType { get; set; }
        public long PublishTime { get; set; }
        public int Showtype { get; set; }

        public long Start
        {
            get { return _start; }
            set
            {
                _start = value;
                // The format string holds only literal digits and separators, so the parsed text
                // is midnight on 1970-01-01. Adding the seconds gives the date: for example, Start
                // = 90000 yields StartDate 1970-01-02 01:00:00.
                StartDate = DateTime.Parse(DateTime.Now.ToString("1970-01-01 00:00:00")).AddSeconds(_start);
            }
        }

        public long End
        {
            get { return _end; }
            set
            {
              _end = value;
              EndDate = DateTime.Parse(DateTime.Now.ToString("1970-01-01 00:00:00")).AddSeconds(_end);
            }
        }
    }
}
