/*
 * Holds one blog author's data: a Guid identifier, a name, an active flag, a description and an
 * avatar string. Each value sits in a private field behind a plain get/set property with no
 * checks, so null strings and an empty Guid are stored as given.
 */
using System;

namespace Branodex
{
    public class BlogAuthor
    {

        private Guid bAuthorGuid;
        public Guid BlogAuthorGuid
        {
            get { return bAuthorGuid; }
            set { bAuthorGuid = value; }
        }


        private string bAuthorName;
        public string BlogAuthorName
        {
            get { return bAuthorName; }
            set { bAuthorName = value; }
        }
        private bool bAuthorActive;
        public bool BlogAuthorActive
        {
            get { return bAuthorActive; }
            set { bAuthorActive = value; }
        }
        private string bAuthorDescription;
        public string BlogAuthorDescription
        {
            get { return bAuthorDescription; }
            set { bAuthorDescription = value; }
        }
        private string bAuthorAvatar;
        public string BlogAuthorAvatar
        {
            get { return bAuthorAvatar; }
            set { bAuthorAvatar = value; }
        }

    }
}
