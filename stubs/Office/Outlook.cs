// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): the members the add-in
// and the stand-in Outlook call, in the real ones' names and shapes (interfaces are classes here).
// It keeps the session, the calendar and its items in memory. See README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType { olMailItem = 0, olAppointmentItem = 1 }
    public enum OlUserPropertyType { olText = 1, olNumber = 3, olDateTime = 5, olYesNo = 6 }
    public enum OlMeetingStatus { olNonMeeting = 0, olMeeting = 1 }
    public enum OlMeetingRecipientType { olOrganizer = 0, olRequired = 1, olOptional = 2, olResource = 3 }
    public enum OlDefaultFolders { olFolderCalendar = 9 }
    public enum OlViewType { olTableView = 0, olCardView = 1, olCalendarView = 2 }

    public delegate void ItemEvents_10_WriteEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_BeforeDeleteEventHandler(object Item, ref bool Cancel);
    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);

    public interface ItemEvents_10_Event
    {
        event ItemEvents_10_WriteEventHandler Write;
        event ItemEvents_10_BeforeDeleteEventHandler BeforeDelete;
    }

    public class Application
    {
        private readonly Explorer explorer;

        /// <summary>A session of the user with that name and mail; exchange makes the user an Exchange user.</summary>
        public Application(string userName, string userMail, bool exchange)
        {
            Session = new NameSpace(this, userName, userMail, exchange);
            explorer = new Explorer(Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar));
        }

        public string Name { get { return "Outlook"; } }
        /// <summary>
        /// This is the stub assembly's version, not an Outlook build number as in Outlook.
        /// </summary>
        public string Version { get { return typeof(Application).Assembly.GetName().Version.ToString(); } }
        public NameSpace Session { get; private set; }
        public Inspectors Inspectors { get; } = new Inspectors();

        public Explorer ActiveExplorer() { return explorer; }

        public object CreateItem(OlItemType ItemType)
        {
            // Outlook can also create mail and other items; this stub throws for anything but an
            // appointment.
            if (ItemType != OlItemType.olAppointmentItem)
                throw new NotSupportedException("The stand-in Outlook makes appointments only.");
            return new AppointmentItem(this, null);
        }
    }

    public class NameSpace
    {
        private readonly Application application;
        private readonly Dictionary<string, Folder> calendars = new Dictionary<string, Folder>(StringComparer.OrdinalIgnoreCase);

        internal NameSpace(Application application, string userName, string userMail, bool exchange)
        {
            this.application = application;
            CurrentUser = new Recipient(userName, userMail, exchange) { Type = (int)OlMeetingRecipientType.olOrganizer };
            Accounts = new Accounts(new Account { DisplayName = userName, SmtpAddress = userMail });
        }

        public Recipient CurrentUser { get; private set; }
        public Accounts Accounts { get; private set; }

        public Recipient CreateRecipient(string RecipientName)
        {
            var entry = RecipientName == CurrentUser.Name || RecipientName == CurrentUser.AddressEntry.Address ? CurrentUser : null;
            return entry ?? Recipient.Parse(RecipientName);
        }

        public Folder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            return GetSharedDefaultFolder(CurrentUser, FolderType);
        }

        /// <summary>The calendar of that user's mailbox, one for each mailbox.</summary>
        public Folder GetSharedDefaultFolder(Recipient Recipient, OlDefaultFolders FolderType)
        {
            var user = Recipient.AddressEntry.GetExchangeUser();
            string mail = user != null ? user.PrimarySmtpAddress : Recipient.Address;
            Folder folder;
            if (!calendars.TryGetValue(mail, out folder))
                calendars[mail] = folder = new Folder(application, "Kalender");
            return folder;
        }
    }

    public class AddressEntry
    {
        private readonly ExchangeUser exchangeUser;

        internal AddressEntry(string name, string mail, bool exchange)
        {
            Name = name;
            Address = exchange ? "/o=ExchangeLabs/ou=Exchange Administrative Group/cn=Recipients/cn=" + name.Replace(" ", "") : mail;
            if (exchange)
                exchangeUser = new ExchangeUser { Name = name, PrimarySmtpAddress = mail, Address = Address };
        }

        public string Name { get; private set; }
        public string Address { get; private set; }

        /// <summary>Null for an address that is not an Exchange user, as in Outlook.</summary>
        public ExchangeUser GetExchangeUser() { return exchangeUser; }
    }

    public class ExchangeUser
    {
        public string Name { get; internal set; }
        public string Address { get; internal set; }
        public string PrimarySmtpAddress { get; internal set; }
    }

    public class Recipient
    {
        internal Recipient(string name, string mail, bool exchange)
        {
            Name = name;
            AddressEntry = new AddressEntry(name, mail, exchange);
            Address = AddressEntry.Address;
            Type = (int)OlMeetingRecipientType.olRequired;
        }

        /// <summary>"Name &lt;mail&gt;" or a bare mail address.</summary>
        internal static Recipient Parse(string text)
        {
            text = text.Trim();
            int open = text.IndexOf('<');
            if (open < 0)
                return new Recipient(text, text, false);
            string name = text.Substring(0, open).Trim();
            string mail = text.Substring(open + 1).TrimEnd('>', ' ');
            return new Recipient(name.Length > 0 ? name : mail, mail, false);
        }

        public string Name { get; private set; }
        public string Address { get; private set; }
        public AddressEntry AddressEntry { get; private set; }
        public int Type { get; set; }
        public bool Resolved { get; private set; }

        public bool Resolve()
        {
            // Outlook resolves against the address book; this stub only checks for "@" or a "/o="
            // prefix.
            Resolved = Address != null && (Address.Contains("@") || Address.StartsWith("/o="));
            return Resolved;
        }
    }

    /// <summary>As in Outlook, a meeting's organizer stands first among its recipients once it has an attendee.</summary>
    public class Recipients : IEnumerable
    {
        private readonly List<Recipient> list = new List<Recipient>();
        private readonly Recipient organizer;

        internal Recipients(Recipient organizer) { this.organizer = organizer; }

        public int Count { get { return list.Count; } }

        public Recipient Add(string Name)
        {
            var recipient = Recipient.Parse(Name);
            if (list.Count == 0)
                list.Add(organizer);
            list.Add(recipient);
            return recipient;
        }

        public IEnumerator GetEnumerator() { return list.ToList().GetEnumerator(); }
    }

    public class Account
    {
        public string DisplayName { get; internal set; }
        public string SmtpAddress { get; internal set; }
    }

    public class Accounts : IEnumerable
    {
        private readonly List<Account> list;

        internal Accounts(params Account[] accounts) { list = accounts.ToList(); }

        public int Count { get { return list.Count; } }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public class UserProperty
    {
        public string Name { get; internal set; }
        public OlUserPropertyType Type { get; internal set; }
        public dynamic Value { get; set; }
    }

    public class UserProperties : IEnumerable
    {
        private readonly List<UserProperty> list = new List<UserProperty>();

        public int Count { get { return list.Count; } }

        /// <summary>
        /// The last two arguments are ignored here, and an existing property of the same name is
        /// replaced.
        /// </summary>
        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null)
        {
            var property = new UserProperty { Name = Name, Type = Type };
            lock (list)
            {
                list.RemoveAll(p => p.Name == Name);
                list.Add(property);
            }
            return property;
        }

        /// <summary>The property of that name, or null.</summary>
        public UserProperty Find(string Name, object Custom = null)
        {
            lock (list)
                return list.FirstOrDefault(p => string.Equals(p.Name, Name, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator GetEnumerator() { lock (list) return list.ToList().GetEnumerator(); }
    }

    public class View
    {
        public OlViewType ViewType { get; protected set; }
        public bool LockUserChanges { get; set; }
    }

    public class CalendarView : View
    {
        public CalendarView() { ViewType = OlViewType.olCalendarView; }

        /// <summary>Outlook's "no date" (1 January 4501) while nothing is selected.</summary>
        public DateTime SelectedStartTime { get; set; } = new DateTime(4501, 1, 1);
        public DateTime SelectedEndTime { get; set; } = new DateTime(4501, 1, 1);
    }

    public class Items : IEnumerable
    {
        private readonly Folder folder;
        private readonly List<AppointmentItem> list = new List<AppointmentItem>();

        internal Items(Folder folder) { this.folder = folder; }

        public int Count { get { lock (list) return list.Count; } }

        /// <summary>A new item in this folder.</summary>
        public object Add(object Type = null)
        {
            var item = new AppointmentItem(folder.Application, folder);
            Include(item);
            return item;
        }

        internal void Include(AppointmentItem item) { lock (list) if (!list.Contains(item)) list.Add(item); }
        internal void Remove(AppointmentItem item) { lock (list) list.Remove(item); }

        public IEnumerator GetEnumerator() { lock (list) return list.ToList().GetEnumerator(); }
    }

    public class Folder
    {
        internal Folder(Application application, string name)
        {
            Application = application;
            Name = name;
            Items = new Items(this);
        }

        public Application Application { get; private set; }
        public string Name { get; private set; }
        public Items Items { get; private set; }
        public View CurrentView { get; } = new CalendarView();
    }

    public class Explorer
    {
        internal Explorer(Folder folder) { CurrentFolder = folder; }

        public Folder CurrentFolder { get; private set; }
        public object CurrentView { get { return CurrentFolder.CurrentView; } }
    }

    public class Inspector
    {
        internal Inspector(AppointmentItem item)
        {
            CurrentItem = item;
            Application = item.Application;
            WordEditor = new Microsoft.Office.Interop.Word.Document(() => item.Body, text => item.Body = text);
        }

        public object CurrentItem { get; private set; }
        public Application Application { get; private set; }
        public object WordEditor { get; private set; }

        /// <summary>
        /// No window is shown and Modal is ignored; the inspector is only listed, and NewInspector
        /// is raised the first time.
        /// </summary>
        public void Display(object Modal = null) { Application.Inspectors.Show(this); }
    }

    public class Inspectors : IEnumerable
    {
        private readonly List<Inspector> list = new List<Inspector>();

        public event InspectorsEvents_NewInspectorEventHandler NewInspector;

        public int Count { get { return list.Count; } }

        internal void Show(Inspector inspector)
        {
            lock (list)
            {
                if (list.Contains(inspector)) return;
                list.Add(inspector);
            }
            NewInspector?.Invoke(inspector);
        }

        /// <summary>The host's side: the inspector's window was closed.</summary>
        public void Remove(Inspector inspector) { lock (list) list.Remove(inspector); }

        public IEnumerator GetEnumerator() { lock (list) return list.ToList().GetEnumerator(); }
    }

    public class AppointmentItem : ItemEvents_10_Event
    {
        private readonly Recipient organizer;
        private Folder parent;
        private Inspector inspector;

        internal AppointmentItem(Application application, Folder parent)
        {
            Application = application;
            this.parent = parent;
            organizer = application.Session.CurrentUser;
            Recipients = new Recipients(organizer);
            SendUsingAccount = application.Session.Accounts.Cast<Account>().First();
            Start = DateTime.Today.AddHours(DateTime.Now.Hour + 1);
            End = Start.AddMinutes(30);
        }

        public event ItemEvents_10_WriteEventHandler Write;
        public event ItemEvents_10_BeforeDeleteEventHandler BeforeDelete;

        public Application Application { get; private set; }
        public string Subject { get; set; }
        public string Location { get; set; }
        public string Body { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public OlMeetingStatus MeetingStatus { get; set; }
        public Account SendUsingAccount { get; set; }
        public string Organizer { get { return organizer.Name; } }
        public Recipients Recipients { get; }
        public UserProperties UserProperties { get; } = new UserProperties();
        /// <summary>
        /// Set only by Save and never reset by later edits, unlike Outlook, where changing the item
        /// makes it false.
        /// </summary>
        public bool Saved { get; private set; }

        public Inspector GetInspector { get { return inspector ?? (inspector = new Inspector(this)); } }

        public AddressEntry GetOrganizer() { return organizer.AddressEntry; }

        public void Display(object Modal = null) { GetInspector.Display(Modal); }

        /// <summary>Raises Write; unless cancelled, the item is stored in its calendar.</summary>
        public void Save()
        {
            bool cancel = false;
            Write?.Invoke(ref cancel);
            if (cancel) return;
            if (parent == null)
                parent = Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
            parent.Items.Include(this);
            Saved = true;
        }

        /// <summary>Raises BeforeDelete; unless cancelled, the item leaves its calendar.</summary>
        public void Delete()
        {
            bool cancel = false;
            BeforeDelete?.Invoke(this, ref cancel);
            if (cancel) return;
            // Outlook moves a deleted item to Deleted Items; this stub only drops it from its
            // calendar.
            if (parent != null)
                parent.Items.Remove(this);
        }
    }
}
