/*
 * Plain data holders for a cart: ShoppingCart and ShoppingCartDetailed carry the same identity,
 * owner, timestamps and completed flag, and differ only in the element type of their item
 * sequence. No accessor checks, copies or derives a value, so whatever is set is what is read
 * back.
 */
using System;
using System.Collections.Generic;

namespace Branodex.ShoppingCart
{
    /// <summary>
    /// Unset values keep their defaults: both guids are Guid.Empty, both dates are
    /// DateTime.MinValue, the flag is false and the items are null.
    /// </summary>
    public class ShoppingCart
    {
        private Guid _ShoppingCartGuid;
        private Guid _ShoppingCartUserGuid;
        private DateTime _ShoppingCartDateCreated;
        private DateTime _ShoppingCartDateModified;
        private bool _ShoppingCartOrderCompleted;
        /// <summary>
        /// This stays null until something assigns it. Code that enumerates ShoppingCartItems on a
        /// cart that was never filled gets a NullReferenceException, not an empty sequence.
        /// </summary>
        private IEnumerable<ShoppingCartItem> _ShoppingCartItems;

        public Guid ShoppingCartGuid
        {
            get { return _ShoppingCartGuid; }
            set { _ShoppingCartGuid = value; }
        }

        public Guid ShoppingCartUserGuid
        {
            get { return _ShoppingCartUserGuid; }
            set { _ShoppingCartUserGuid = value; }
        }

        public DateTime ShoppingCartDateCreated
        {
            get { return _ShoppingCartDateCreated; }
            set { _ShoppingCartDateCreated = value; }
        }

        public DateTime ShoppingCartDateModified
        {
            get { return _ShoppingCartDateModified; }
            set { _ShoppingCartDateModified = value; }
        }

        public bool ShoppingCartOrderCompleted
        {
            get { return _ShoppingCartOrderCompleted; }
            set { _ShoppingCartOrderCompleted = value; }
        }

        public IEnumerable<ShoppingCartItem> ShoppingCartItems
        {
            get { return _ShoppingCartItems; }
            set { _ShoppingCartItems = value; }
        }
    }

    /// <summary>
    /// This has the same shape as ShoppingCart, but its items are ShoppingCartDetailedItem rather
    /// than ShoppingCartItem.
    /// </summary>
    public class ShoppingCartDetailed
    {
        private Guid _ShoppingCartGuid;
        private Guid _ShoppingCartUserGuid;
        private DateTime _ShoppingCartDateCreated;
        private DateTime _ShoppingCartDateModified;
        private bool _ShoppingCartOrderCompleted;
        /// <summary>
        /// As in ShoppingCart, this is null until assigned.
        /// </summary>
        private IEnumerable<ShoppingCartDetailedItem> _ShoppingCartItems;

        public Guid ShoppingCartGuid
        {
            get { return _ShoppingCartGuid; }
            set { _ShoppingCartGuid = value; }
        }

        public Guid ShoppingCartUserGuid
        {
            get { return _ShoppingCartUserGuid; }
            set { _ShoppingCartUserGuid = value; }
        }

        public DateTime ShoppingCartDateCreated
        {
            get { return _ShoppingCartDateCreated; }
            set { _ShoppingCartDateCreated = value; }
        }

        public DateTime ShoppingCartDateModified
        {
            get { return _ShoppingCartDateModified; }
            set { _ShoppingCartDateModified = value; }
        }

        public bool ShoppingCartOrderCompleted
        {
            get { return _ShoppingCartOrderCompleted; }
            set { _ShoppingCartOrderCompleted = value; }
        }

        public IEnumerable<ShoppingCartDetailedItem> ShoppingCartItems
        {
            get { return _ShoppingCartItems; }
            set { _ShoppingCartItems = value; }
        }
    }

    /// <summary>
    /// The class has no members.
    /// </summary>
    public class ShoppingCartUser
    {

    }
}
