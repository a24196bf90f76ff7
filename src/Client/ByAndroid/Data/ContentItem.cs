/*
 * Represents one entry of a content layout read from a Java object: id, name, type code,
 * thumbnail, update time and a layout rectangle. CreateContentItem reads the type code first and
 * picks which class to build, so callers should go through it when the kind is not known. Two
 * lighter constructors build an item from an id and type without any Java object. Equality and
 * hashing use only ID and ContentType, so two items of the same runtime type with the same pair
 * compare equal even if their names differ.
 */
using System;
using Client.UI.Model;
using Client.Util;
using UnityEngine;

namespace Client.ByAndroid.Data
{
    public class ContentItem
    {
        /// <summary>
        /// Type codes as returned by getContentType; CreateContentItem dispatches on them.
        /// </summary>
        public const int CONTENT_TYPE_MAIN_TAB = 0;
        public const int CONTENT_TYPE_BANNER = 1;
        public const int CONTENT_TYPE_AGGREGATION = 2;
        public const int CONTENT_TYPE_ZONE = 3;
        public const int CONTENT_TYPE_CONTENT_CATEGORY = 4;
        public const int CONTENT_TYPE_RESOURCE = 5;
        public const int CONTENT_TYPE_RESOURCE_VIDEO = 6;
        public const int CONTENT_TYPE_RESOURCE_APP = 7;
        public const int CONTENT_TYPE_ENTRY_ICON = 8;
        public const int CONTENT_TYPE_ALL_ZONE = 9;
        public const int CONTENT_TYPE_ALL_CATEGORIES = 10;
        public const int CONTENT_TYPE_SPECIAL_TOPIC = 11;
        public long ID { get; private set; }
        public string Name { get; private set; }
        public int ContentType { get; set; }
        public string ThumbnailUrl { get; private set; }
        /// <summary>
        /// Unity's Bounds takes X,Y as the center and W,H as the full size. For example, X=10,
        /// Y=20, W=4, H=6 gives a box from (8,17) to (12,23) with zero depth.
        /// </summary>
        public Bounds Bound { get; private set; }
        public int X, Y, W, H;

        public long LastUpdateTime { get; private set; }
        private AndroidJavaObject _layoutObject;

        /// <summary>
        /// None of these getter calls is guarded. A missing method, or a null result from
        /// getLayout, throws out of this constructor and, through the subclass constructors, out of
        /// CreateContentItem.
        /// </summary>
        public ContentItem(AndroidJavaObject data) {
            ID = data.Call<long>("getId");
            LogUtil.LogWithPrefix("ContentItem getId:" + ID, "Microlog Orwen: ");
            Name = data.Call<string> ("getName");
            LogUtil.LogWithPrefix("ContentItem getName:" + Name, "Microlog Orwen: ");
            ContentType = data.Call<int>("getContentType");
            LogUtil.LogWithPrefix("ContentItem getContentType:" + ContentType, "Microlog Orwen: ");
            ThumbnailUrl = data.Call<string>("getThumbnailUrl");
            LogUtil.LogWithPrefix("ContentItem getThumbnailUrl:" + ThumbnailUrl, "Microlog Orwen: ");
            LastUpdateTime = data.Call<long>("getLastUpdateTime");
            LogUtil.LogWithPrefix("ContentItem LastUpdateTime:" + LastUpdateTime, "Microlog Orwen: ");

            _layoutObject = data.Call<AndroidJavaObject>("getLayout");
            LogUtil.LogWithPrefix("After Call getLayout", "Microlog Orwen: ");
            X = _layoutObject.Call<int>("getX");
            Y = _layoutObject.Call<int>("getY");
            W = _layoutObject.Call<int>("getW");
            H = _layoutObject.Call<int>("getH");
            Bound = new Bounds(new Vector3(X, Y), new Vector3(W, H));
            LogUtil.LogWithPrefix(string.Format("X:{0}, Y:{1}, W:{2}, H:{3}", X, Y, W, H),
                "Microlog Orwen: ");
            LogUtil.LogWithPrefix("contentitem=" + this, "Microlog Orwen: ");
        }

        /// <summary>
        /// The Java-free constructors leave the thumbnail, times and layout at their defaults, so
        /// Bound is a zero-size box at the origin. This one also leaves Name null.
        /// </summary>
        public ContentItem(long id, int contentType)
        {
            ID = id;
            ContentType = contentType;
        }

        public ContentItem(long id, string name, int contentType)
        {
            ID = id;
            Name = name;
            ContentType = contentType;
        }

        /// <summary>
        /// Reads the type here, and the chosen constructor reads it again. Video resources become
        /// VideoResItem only when IsFromVideoCenter is true; otherwise they are built as
        /// AppResItem. The generic resource type becomes an app only when isApp returns true. Every
        /// other code, including unknown ones, becomes a plain ContentItem.
        /// </summary>
        public static ContentItem CreateContentItem(AndroidJavaObject data, bool IsFromVideoCenter = true)
        {
            int contentType = data.Call<int>("getContentType");
            if (contentType == CONTENT_TYPE_RESOURCE_VIDEO)
            {
                if (IsFromVideoCenter)
                {
                    return new VideoResItem(data);
                }
                else
                {
                    return new AppResItem(data);
                }
            }
            else if (contentType == CONTENT_TYPE_RESOURCE_APP)
            {
                return new AppResItem(data);
            }
            else if (contentType == CONTENT_TYPE_ALL_ZONE)
            {
                return new ContentItem(data);
            }
            else if (contentType == CONTENT_TYPE_ZONE)
            {
                return new ZoneResItem(data);
            }
            else if (contentType == CONTENT_TYPE_ALL_CATEGORIES)
            {
                return new ContentItem(data);
            }
            else if (contentType == CONTENT_TYPE_CONTENT_CATEGORY)
            {
                return new ContentItem(data);
            } else if (contentType == CONTENT_TYPE_RESOURCE && isApp(data)) {
                return new AppResItem(data);
            } else {
                return new ContentItem(data);
            }
        }

        /// <summary>
        /// Returns false when the Java call throws, for example when the object has no isApp
        /// method. Generic resources then fall back to a plain ContentItem.
        /// </summary>
        public static bool isApp(AndroidJavaObject data) {
            try {
                return data.Call<bool>("isApp");
            } catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Shows ID.GetHashCode rather than the ID itself. For IDs from 0 up to 2^31-1 this equals
        /// the ID; for larger values the high and low halves are XORed together.
        /// </summary>
        public override String ToString()
        {
            return "ID: " + ID.GetHashCode() + ", ContentType: " + ContentType.ToString() + ", Name:" + Name;
        }


        /// <summary>
        /// The default action loads a video list model for this item; subclasses can override it.
        /// </summary>
        public virtual void OnClick()
        {
            VideoListModelManager.Instance.LoadVideoListModel(this);
        }

        /// <summary>
        /// Requires the exact same runtime type, so an AppResItem never equals a ContentItem with
        /// the same ID and type.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }
            ContentItem ci = obj as ContentItem;
            return this.ID == ci.ID && this.ContentType == ci.ContentType;
        }

        /// <summary>
        /// Hashes the same two fields Equals compares. Example: ID=1 and ContentType=5 give
        /// (17*23+1)*23+5 = 9021. ContentType has a public setter, so changing it after the item is
        /// placed in a hashed collection changes its hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + ID.GetHashCode();
            hash = hash * 23 + ContentType.GetHashCode();
            return hash;
        }
    }
}
