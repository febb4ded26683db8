/*
 * Parse-backed announcement record stored in the Announce class, with id, platform code, title and
 * its flag, content, type codes, publish time, show type and a start/end pair. It can be built
 * empty, copied from an AnnounceLocal or filled from explicit values; every property reads and
 * writes through GetProperty and SetProperty with a key equal to its C# property name, while
 * ParseFieldName sets the stored field name.
 */
namespace LANTAVAN.Server.Core.ServerData
{
    using Parse;
    using LocalData;

    [ParseClassName("Announce")]
    public class AnnounceServer : ServerObject
    {
        /// <summary>
        /// Parse needs a public parameterless constructor to create subclass instances when loading
        /// objects.
        /// </summary>
        public AnnounceServer()
        {
        }

        /// <summary>
        /// Copies the announcement fields from the local record; ObjectId and timestamps are not
        /// copied.
        /// </summary>
        public AnnounceServer(AnnounceLocal announce)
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

        /// <summary>
        /// Assigns all eleven fields through the property setters.
        /// </summary>
        public AnnounceServer(
            int announceId,
            int platOS,
            string title,
            bool needtitle,
            string content,
            int type,
            int publishType,
            long publishTime,
            int showType,
            long start,
            long end)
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

        /// <summary>
        /// Stored under announceId; the key passed to GetProperty and SetProperty must stay in step
        /// with the property name.
        /// </summary>
        [ParseFieldName("announceId")]
        public int AnnounceId
        {
            get
            {
                return GetProperty<int>("AnnounceId");
            }
            set
            {
                SetProperty(value, "AnnounceId");
            }
        }

        [ParseFieldName("platos")]
        public int PlatOS
        {
            get
            {
                return GetProperty<int>("PlatOS");
            }
            set
            {
                SetProperty(value, "PlatOS");
            }
        }

        [ParseFieldName("title")]
        public string Title
        {
            get
            {
                return GetProperty<string>("Title");
            }
            set
            {
                SetProperty(value, "Title");
            }
        }

        /// <summary>
        /// A bool read with GetProperty&lt;bool&gt;; the attribute maps it to the lowercase
        /// needtitle field.
        /// </summary>
        [ParseFieldName("needtitle")]
        public bool Needtitle
        {
            get
            {
                return GetProperty<bool>("Needtitle");
            }
            set
            {
                SetProperty(value, "Needtitle");
            }
        }

        [ParseFieldName("content")]
        public string Content
        {
            get
            {
                return GetProperty<string>("Content");
            }
            set
            {
                SetProperty(value, "Content");
            }
        }

        /// <summary>
        /// Type holds an int code; no set of valid values is checked here.
        /// </summary>
        [ParseFieldName("type")]
        public int Type
        {
            get
            {
                return GetProperty<int>("Type");
            }
            set
            {
                SetProperty(value, "Type");
            }
        }

        [ParseFieldName("publishType")]
        public int PublishType
        {
            get
            {
                return GetProperty<int>("PublishType");
            }
            set
            {
                SetProperty(value, "PublishType");
            }
        }

        /// <summary>
        /// PublishTime, Start and End are longs; the code sets no unit or ordering between them.
        /// </summary>
        [ParseFieldName("publishTime")]
        public long PublishTime
        {
            get
            {
                return GetProperty<long>("PublishTime");
            }
            set
            {
                SetProperty(value, "PublishTime");
            }
        }

        /// <summary>
        /// Showtype is an int code separate from Type and PublishType; the code gives its values no
        /// meaning.
        /// </summary>
        [ParseFieldName("showtype")]
        public int Showtype
        {
            get
            {
                return GetProperty<int>("Showtype");
            }
            set
            {
                SetProperty(value, "Showtype");
            }
        }

        [ParseFieldName("start")]
        public long Start
        {
            get
            {
                return GetProperty<long>("Start");
            }
            set
            {
                SetProperty(value, "Start");
            }
        }

        [ParseFieldName("end")]
        public long End
        {
            get
            {
                return GetProperty<long>("End");
            }
            set
            {
                SetProperty(value, "End");
            }
        }
    }
}
