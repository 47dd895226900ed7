/*
 * Checks the invitation text that InviteFormatter.printAppointmentBody adds to an appointment
 * body, once with phone dial-in data and once without. Both tests go through Print, so each assert
 * reads a body the formatter has already finished.
 */
using System.Collections.Generic;
using IxsaLio.Resources;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace IxsaLio.Tests
{
    public class InviteFormatterTests
    {
        private static AppointmentItem Print(Scheduler.SchedulerResponse response)
        {
            Properties.Settings.Default.Domain = "localhost:8443";
            var item = (AppointmentItem)new Application("Anna Berg", "anna@example.org", false).CreateItem(OlItemType.olAppointmentItem);
            item.Body = "Agenda";
            // A failed print fails here, not later as a missing-text assert.
            Assert.True(InviteFormatter.printAppointmentBody(item, response));
            return item;
        }

        [Fact]
        public void InvitationWithDialInListsNumbersAndPins()
        {
            var item = Print(new Scheduler.SchedulerResponse
            {
                ID = "abcdefghijkl1234",
                callNumbers = new List<string> { "49 30 1234" },
                pin = "5678",
                moderatorpin = "98765"
            });
            Assert.StartsWith("Agenda\n", item.Body);
            Assert.Contains(AddInResources.textBodyHeader, item.Body);
            Assert.Contains(AddInResources.textBodyConferenceLink + " <https://localhost:8443/abcdefghijkl1234>", item.Body);
            // Worked example: number "49 30 1234" with pin "5678" is shown as "+49 30 1234". Its
            // tel link drops the spaces and appends the pin after two commas, closed by "#".
            Assert.Contains("+49 30 1234 <tel:+49301234,,5678# >", item.Body);
            Assert.Contains(AddInResources.textBodyModPinIntro, item.Body);
            Assert.Contains(AddInResources.textBodyModPin + " 98765", item.Body);
            Assert.Contains(AddInResources.textBodyPin + " 5678", item.Body);
            Assert.DoesNotContain(AddInResources.textBodyNoPhoneDialin, item.Body);
            // Round trip: the room ID written into the conference link must be parsed back out of
            // the body.
            Assert.Equal("abcdefghijkl1234", Utils.findRoomId(item.Body, "localhost:8443"));
        }

        [Fact]
        public void InvitationWithoutDialInSaysSo()
        {
            var item = Print(new Scheduler.SchedulerResponse { ID = "abcdefghijkl1234", pin = "5678" });
            Assert.Contains(AddInResources.textBodyNoPhoneDialin, item.Body);
            // With no call numbers the pin line is left out, even though a pin was supplied.
            Assert.DoesNotContain(AddInResources.textBodyPin, item.Body);
            Assert.Contains("https://example.org/datenschutz <https://example.org/datenschutz>", item.Body);
            Assert.Contains(AddInResources.textMessageSchedulerWeb + " <https://localhost:8443>", item.Body);
            // A null response still prints and falls back to the no-dial-in text.
            Assert.Contains(AddInResources.textBodyNoPhoneDialin, Print(null).Body);
        }
    }
}
