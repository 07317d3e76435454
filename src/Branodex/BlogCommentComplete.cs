/*
 * Carries the same comment values as BlogComment plus the BlogTitle of the blog entry the comment
 * belongs to, so one object holds both the comment and a readable title for its blog. Every member
 * is a get/set property over its own private field with no checks. An unset instance holds null
 * strings, Guid.Empty, false and DateTime.MinValue.
 */
using System;
using System.Web;

namespace Branodex
{
    public class BlogCommentComplete
    {
        #region Private Variables
        private Guid _blogcommentguid;
        private string _blogtitle;
        private Guid _blogguid;
        private bool _blogcommentactive;
        private string _blogcommentname;
        private string _blogcommentemail;
        private string _blogcommenttext;
        private DateTime _blogcommentdate;
        private string _blogcommentwebsite;
        #endregion
        #region Properties
        public Guid BlogCommentGuid
        {
            get { return _blogcommentguid; }
            set { _blogcommentguid = value; }
        }
        /// <summary>
        /// Stored beside BlogGuid with no link between them; nothing here keeps the title in step
        /// with the Guid, so whoever fills the object must set both.
        /// </summary>
        public string BlogTitle
        {
            get { return _blogtitle; }
            set { _blogtitle = value; }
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
