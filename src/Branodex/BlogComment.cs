/*
 * Holds one comment on a blog entry as plain get/set properties, each backed by its own private
 * field, with BlogGuid tying the comment to its blog entry. Nothing is checked or converted on
 * set. Until filled, a new instance carries the language defaults: null strings, Guid.Empty for
 * both Guids, false for BlogCommentActive and DateTime.MinValue for BlogCommentDate.
 */
using System;
using System.Web;

namespace Branodex
{
    public class BlogComment
    {
        #region Private Variables
        private Guid _blogcommentguid;
        private Guid _blogguid;
        private bool _blogcommentactive;
        private string _blogcommentname;
        private string _blogcommentemail;
        private string _blogcommenttext;
        private DateTime _blogcommentdate;
        private string _blogcommentwebsite;
        #endregion
        #region Properties
        /// <summary>
        /// The class never generates this identifier, so it is whatever the caller assigns, or
        /// Guid.Empty if never set.
        /// </summary>
        public Guid BlogCommentGuid
        {
            get { return _blogcommentguid; }
            set { _blogcommentguid = value; }
        }
        public Guid BlogGuid
        {
            get { return _blogguid; }
            set { _blogguid = value; }
        }
        public Boolean BlogCommentActive
        {
            get { return _blogcommentactive; }
            set { _blogcommentactive = value; }
        }
        public string BlogCommentName
        {
            get { return _blogcommentname; }
            set { _blogcommentname = value; }
        }
        public string BlogCommentEmail
        {
            get { return _blogcommentemail; }
            set { _blogcommentemail = value; }
        }
        public string BlogCommentText
        {
            get { return _blogcommenttext; }
            set { _blogcommenttext = value; }
        }
        public DateTime BlogCommentDate
        {
            get { return _blogcommentdate; }
            set { _blogcommentdate = value; }
        }
        public string BlogCommentWebsite
        {
            get { return _blogcommentwebsite; }
            set { _blogcommentwebsite = value; }
        }
        #endregion
    }
}
