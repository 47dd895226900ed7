/*
 * Adds an Outlook calendar ribbon button that opens a new meeting request. When the ribbon loads,
 * the button label is reloaded from resources, and user validation starts for unregistered users
 * who do not use OpenID. A click first checks authentication. If the user is not authenticated, it
 * starts login or validation and stops. Otherwise it builds an appointment, copies the calendar
 * selection's times when they are usable, tags the item and shows it, reporting any error in a
 * message box.
 */
using IxsaLio.Properties;
using IxsaLio.Resources;
using System;
using System.Windows.Forms;
using Microsoft.Office;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Ribbon;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace IxsaLio
{
    public partial class CalendarRibbonButton
    {
        private void CalendarRibbonButton_Load(object sender, RibbonUIEventArgs e)
        {
            setLanguage();

            // Validation runs here only when both settings are false; OpenID users are handled at
            // click time instead.
            if (!Settings.Default.useOpenId && !Settings.Default.userRegistered)
            {
                Globals.ThisAddIn.validateUser(true);
            }
        }
        private void buttonNewIxsaLioing_Click(object sender, RibbonControlEventArgs e)
        {
            if (!Utils.IsUserAuthenticated())
            {
                DialogResult result = DialogResult.None;
                // Without OpenID, result stays None, so the check below relies on the useOpenId
                // flag alone.
                if (Settings.Default.useOpenId)
                {
                    result = MessageBox.Show("Aktuell sind Sie nicht angemeldet. Wollen Sie sich mit Ihrem Konto anmelden?", "Anmeldung", MessageBoxButtons.YesNo);
                }

                if (!Settings.Default.useOpenId || result == DialogResult.Yes) //in case of Login, open window for login
                {
                    Globals.ThisAddIn.validateUser(false);
                }
                // Returns in every unauthenticated case, so no meeting is created until a later
                // click passes the check.
                return;
            }


            try
            {
                Outlook.Application olApp = Globals.ThisAddIn.Application;

                // The selection times are compared against this value below; if either end
                // matches, Outlook's default start and end stay in place.
                var customDate = new System.DateTime(4501, 1, 1, 0, 0, 0);

                var explorer = olApp.ActiveExplorer();
                var view = explorer.CurrentView as Outlook.View;

                AppointmentItem meetingItem = (AppointmentItem)olApp.CreateItem(OlItemType.olAppointmentItem);


                meetingItem.MeetingStatus = OlMeetingStatus.olMeeting;
                // Appends the configured name to the existing Location text instead of replacing
                // it.
                meetingItem.Location += Settings.Default.LocationDefaultName;
                meetingItem.Subject = AddInResources.newConferenceDefaultSubject;

                // For other case like "Next startime, show cursor position, which is used to determine start and end
                if (view.ViewType == Outlook.OlViewType.olCalendarView)
                {
                    var calendar = view as Outlook.CalendarView;
                    var startDate = calendar.SelectedStartTime;
                    var endDate = calendar.SelectedEndTime;

                    //check if it is custom date and not all day event
                    if (startDate != customDate && endDate != customDate)
                    {
                        meetingItem.Start = startDate;
                        meetingItem.End = endDate;
                    }
                }

                //add unique flag, so we know its our appointment
                UserProperty property = meetingItem.UserProperties.Add(Utils.USERPROPERTY_KEY, Microsoft.Office.Interop.Outlook.OlUserPropertyType.olYesNo, Type.Missing, Type.Missing);
                property.Value = true;

                //show window non-modal
                meetingItem.Display(false);

            }
            catch (System.Exception msg)
            {
                MessageBox.Show("The following error occurred: " + msg.Message);
            }
        }


        /// <summary>
        /// Set Language of Buttons
        /// </summary>
        private void setLanguage()
        {
            // Reloads the label from resources on each ribbon load, overriding the value set when
            // the ribbon was built.
            this.buttonNewIxsaLioing.Label = AddInResources.buttonNewMeeting;
        }

    }
}
