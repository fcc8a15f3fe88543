/*
 * Creates one shared database and one set of controllers the first time CContext.Database or
 * CContext.Controllers is read, not when the type loads. The controllers do not hold references to
 * each other; each one reaches the others and the database through these two static properties.
 * Because every controller is built by CControllers' property initializers, reading
 * CContext.Controllers once creates all of them together.
 */
using System;
using TWS_Context.Controllers;
using TWS_Database;

namespace TWS_Context
{
    public static partial class CContext
    {
        /// <summary>
        /// Lazy&lt;T&gt; built this way uses its default thread-safe mode, so concurrent first
        /// readers still get a single CDatabase.
        /// </summary>
        static readonly Lazy<CDatabase> m_database = new Lazy<CDatabase>(() => new CDatabase());
        static readonly Lazy<CControllers> m_controllers = new Lazy<CControllers>(() => new CControllers());

        /// <summary>
        /// The datastore (MongoDB).
        /// </summary>
        public static CDatabase Database => m_database.Value;

        /// <summary>
        /// The controllers that hold the logic of each part, over the Database.
        /// </summary>
        public static CControllers Controllers => m_controllers.Value;
    }
}

namespace TWS_Context.Controllers
{
    /// <summary>
    /// Each property is set once, in construction, and has no setter, so a controller instance
    /// lasts as long as the shared CControllers.
    /// </summary>
    public class CControllers
    {
        public CActionsController Actions { get; } = new CActionsController();
        public CTokensController Tokens { get; } = new CTokensController();
        public CParametersController Parameters { get; } = new CParametersController();
        public CUserController User { get; } = new CUserController();
        public CNotificationsController Notifications { get; } = new CNotificationsController();
        public CAuthorizationsController Authorizations { get; } = new CAuthorizationsController();
        public CAdminController Admin { get; } = new CAdminController();
        public CApiKeysController ApiKeys { get; } = new CApiKeysController();
        /// <summary>
        /// Declared by its interface, so callers reach contacts only through IContactsController
        /// members such as GetPerson.
        /// </summary>
        public TWS_Interfaces.IContactsController Contacts { get; } = new EvlaNex.CContactsController();
        public CContactsListsController ContactsLists { get; } = new CContactsListsController();
        public CDialingPlanController DialingPlan { get; } = new CDialingPlanController();
        public CRulesController Rules { get; } = new CRulesController();
        public CGroupCollabController GroupCollab { get; } = new CGroupCollabController();
    }
}
