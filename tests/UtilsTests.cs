/*
 * Checks Utils' text helpers: room ID and link lookup, home-domain matching, invite detection and
 * provider detection, and splitting text into plain and link pieces. The constructor runs before
 * each test and sets the domain they all match against.
 */
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace IxsaLio.Tests
{
    public class UtilsTests
    {
        public UtilsTests()
        {
            Properties.Settings.Default.Domain = "localhost:8443";
        }

        /// <summary>
        /// A fresh Application per call, so user properties added in one test do not carry over to
        /// another.
        /// </summary>
        private static AppointmentItem Appointment(string body)
        {
            var item = (AppointmentItem)new Application("Anna Berg", "anna@example.org", false).CreateItem(OlItemType.olAppointmentItem);
            item.Body = body;
            return item;
        }

        [Fact]
        public void FindRoomIdTakesTheLastSegmentOfTheFirstHomeLinkThatHasOne()
        {
            Assert.Equal("", Utils.findRoomId(null, "localhost:8443"));
            Assert.Equal("", Utils.findRoomId("see https://other.org/abcdefghijkl", "localhost:8443"));
            Assert.Equal("abcdefghijkl1234", Utils.findRoomId(
                "web https://localhost:8443/ then <https://localhost:8443/join/abcdefghijkl1234?x=1> and https://localhost:8443/second",
                "localhost:8443"));
        }

        [Fact]
        public void ConferenceLinkIsTheFirstWebAddress()
        {
            Assert.Equal("", Utils.getConferenceLink(null));
            // Only http and https count as web addresses; ftp is ignored.
            Assert.Equal("", Utils.getConferenceLink("no link here, ftp://x.org"));
            // The first address wins and its angle brackets are dropped; plain http is accepted
            // here.
            Assert.Equal("http://a.org/x", Utils.getConferenceLink("Join <http://a.org/x> or https://b.org/y"));
        }

        [Fact]
        public void HomeDomainLinkIsHttpsToTheDomain()
        {
            // Scheme and host match regardless of case, but only over https.
            Assert.True(Utils.isLinkToHomeDomain("Join HTTPS://LOCALHOST:8443/abc", "localhost:8443"));
            Assert.False(Utils.isLinkToHomeDomain("Join http://localhost:8443/abc", "localhost:8443"));
            Assert.False(Utils.isLinkToHomeDomain(null, "localhost:8443"));
        }

        [Fact]
        public void AnInviteIsMarkedByTheYesNoPropertyOrByAHomeLink()
        {
            var plain = Appointment("Agenda");
            Assert.False(Utils.isTalvariaInvite(plain));
            // A marker property set to false does not count as an invite.
            plain.UserProperties.Add(Utils.USERPROPERTY_KEY, OlUserPropertyType.olYesNo).Value = false;
            Assert.False(Utils.isTalvariaInvite(plain));
            plain.UserProperties.Find(Utils.USERPROPERTY_KEY).Value = true;
            // InviteFormatter gives the same answer as Utils for the marker property.
            Assert.True(InviteFormatter.isTalvariaInvite(plain));
            Assert.True(Utils.isTalvariaInvite(Appointment("Join https://localhost:8443/abcdefghijkl1234")));
        }

        [Fact]
        public void InviteTypeNamesTheProviderOfTheMeetingLink()
        {
            Assert.Equal(InviteFormatter.InviteType.Unknown, Utils.GetInviteType(Appointment(null)));
            Assert.Equal(InviteFormatter.InviteType.Teams, Utils.GetInviteType(Appointment("Join https://teams.microsoft.com/l/meetup-join/19%3a")));
            Assert.Equal(InviteFormatter.InviteType.Zoom, Utils.GetInviteType(Appointment("https://us02web.zoom.us/j/123")));
            // When a home link and a Zoom link are both present, the home provider is reported.
            Assert.Equal(InviteFormatter.InviteType.Talvaria, Utils.GetInviteType(Appointment("https://localhost:8443/abc and https://zoom.us/j/1")));
            Assert.Equal(InviteFormatter.InviteType.Unknown, Utils.GetInviteType(Appointment("Lunch at https://example.org/menu")));
        }

        [Fact]
        public void TextIsSplitIntoTextAndLinksInOrder()
        {
            var pieces = Utils.SplitToTextAndHyperlinks("Privacy: https://example.org/p and https://example.org/q.");
            // Each piece is a pair whose key is true for links. The trailing period stays inside
            // the second link.
            Assert.Equal(new[] { "Privacy: ", "https://example.org/p", " and ", "https://example.org/q." }, pieces.Select(p => p.Value));
            Assert.Equal(new[] { false, true, false, true }, pieces.Select(p => p.Key));
            // Empty input yields no pieces at all, not one empty text piece.
            Assert.Empty(Utils.SplitToTextAndHyperlinks(""));
        }
    }
}
