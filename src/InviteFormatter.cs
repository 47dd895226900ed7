/*
 * Appends a conferencing block to the body of an Outlook appointment, writing through the
 * appointment's Word editor so that fonts and hyperlinks can be set. printAppointmentBody moves
 * one Word Selection forward like a cursor. It writes a separator, a bold header and a conference
 * link built from the scheduler response's ID. Then come the dial-in numbers and PINs, or a
 * no-dial-in notice. After those it adds a disclaimer split into text and link pieces, download
 * and help links, a link to the configured domain and a closing separator. Each insert relies on
 * the cursor having been moved past the previous one, so the order of InsertAfter, EndKey and
 * MoveDown calls matters. isTalvariaInvite forwards to Utils.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace IxsaLio
{
    class InviteFormatter
    {

        /// <summary>
        /// Type of conferencing provider
        /// </summary>
        public enum InviteType
        {
            /// <summary>
            /// Each member has an explicit integer value: 0 to 8 run in sequence and Unknown stands
            /// apart at 50.
            /// </summary>
            None = 0,
            Talvaria = 1,
            HessenConnect = 2,
            Skype = 3,
            Teams = 4,
            Webex = 5,
            Zoom = 6,
            SolteRa = 7,
            VistameetMini = 8,
            Unknown = 50
        }

        /// <summary>
        /// print body of the meeting
        /// </summary>
        /// <param name="appointmentItem"></param>
        /// <param name="schedulerResponse"></param>
        /// <returns></returns>
        public static bool printAppointmentBody(Outlook.AppointmentItem appointmentItem, Scheduler.SchedulerResponse schedulerResponse)
        {

            // The body is edited as the inspector's Word document, not as a plain Body string, so
            // hyperlinks and character formatting can be applied.
            var wordDoc = appointmentItem.GetInspector.WordEditor as Microsoft.Office.Interop.Word.Document;

            // Selecting the whole document and then collapsing to its end puts the insertion point
            // after the existing body text, so the block is appended rather than replacing
            // anything.
            wordDoc.Select();

            var selection = wordDoc.Application.Selection;
            selection.Collapse(Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseEnd);

            // A null response gives no room ID; the null check further down then writes the
            // no-dial-in text.
            var roomId = schedulerResponse?.ID;

            string bodyheader = IxsaLio.Resources.AddInResources.textBodyHeader;
            string bodymessagephone = IxsaLio.Resources.AddInResources.textBodyMessagePhone;
            string bodynophonedialin = IxsaLio.Resources.AddInResources.textBodyNoPhoneDialin;

            string bodydisclaimer = IxsaLio.Resources.AddInResources.textBodyDisclaimer;


            // The font size in force at the end of the existing body is saved so that the 16-point
            // header size can be undone afterwards.
            float fontSizeDefault = selection.Font.Size;
            // Missing.Value fills the optional COM parameters of Hyperlinks.Add that are not used.
            object oMissing = System.Reflection.Missing.Value;

            //3d region separator
            selection.InsertAfter("\n__________________________________________________________________");
            // InsertAfter widens the selection to cover the inserted text; MoveDown by one line
            // then moves the cursor below it so the next insert lands there. This insert-then-move
            // pattern recurs throughout the method.
            selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);
            selection.InsertAfter("\n");
            selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);
            selection.InsertAfter("\n");
            selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);

            //set start of selection to last line
            selection.Range.Collapse(Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseEnd);

            //3d region header
            selection.Font.Size = 16;
            selection.Font.Bold = 1;
            // Setting Range.Text replaces whatever the selection covers with the header, using the
            // 16-point bold font set just above.
            selection.Range.Text = bodyheader;
            selection.Font.Size = fontSizeDefault;
            // EndKey places the cursor at the end of the header line before the line break is
            // added, so the break follows the header text instead of splitting it.
            selection.EndKey(Microsoft.Office.Interop.Word.WdUnits.wdLine);
            selection.InsertAfter("\n");
            selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);
            selection.Range.Collapse(Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseEnd);

            selection.Font.Size = fontSizeDefault;

            //MAIN BODY
            var link = Scheduler.getBaseLink(roomId);
            // Bold was left on after the header and is cleared only after this call, so the
            // conference link is added while bold is still set. The hyperlink replaces the current
            // selection range and shows the resource text, not the raw link.
            wordDoc.Hyperlinks.Add(selection.Range, link, oMissing, oMissing, IxsaLio.Resources.AddInResources.textBodyConferenceLink, oMissing);
            selection.Font.Bold = 0;

            selection.EndKey(Microsoft.Office.Interop.Word.WdUnits.wdLine);
            selection.InsertAfter("\n");
            selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);

            // Takes the phone branch only when both the response and its callNumbers list exist.
            // An empty list still takes this branch and writes the phone heading and PIN lines
            // with no numbers.
            if (schedulerResponse != null && schedulerResponse.callNumbers != null)
            {
                selection.EndKey(Microsoft.Office.Interop.Word.WdUnits.wdLine);
                selection.InsertAfter("\n");
                selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);

                selection.InsertAfter(bodymessagephone);
                selection.EndKey(Microsoft.Office.Interop.Word.WdUnits.wdLine);

                selection.InsertAfter("\n");
                selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);


                foreach (String number in schedulerResponse.callNumbers)
                {
                    selection.InsertAfter("D: ");
                    // Whitespace is stripped only from the dialed URI, while the display text
                    // keeps it. For example, number "49 30 1234" with pin 5678 dials
                    // "tel:+49301234,,5678# " but shows "+49 30 1234". The commas and # make a
                    // dialer send the PIN after a pause.
                    String tel = "tel:+" + string.Concat(number.Where(c => !Char.IsWhiteSpace(c))) + ",," + schedulerResponse.pin.ToString() + "# ";
                    wordDoc.Hyperlinks.Add(selection.Range, tel, oMissing, oMissing, "+" + number, oMissing);

                    selection.EndKey(Microsoft.Office.Interop.Word.WdUnits.wdLine);
                    selection.InsertAfter("\n");
                    selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);
                }

                // The moderator PIN appears only if it is non-null and longer than three
                // characters: "123" is skipped and "1234" is shown.
                if (schedulerResponse.moderatorpin != null && schedulerResponse.moderatorpin.Length > 3)
                {
                    // The current font color is saved here and written back once the moderator
                    // lines are done.
                    var color = selection.Font.Color;
                    selection.InsertAfter(IxsaLio.Resources.AddInResources.textBodyModPinIntro);

                    selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);

                    selection.InsertAfter("\n");
                    selection.InsertAfter(IxsaLio.Resources.AddInResources.textBodyModPin + " " + schedulerResponse.moderatorpin);

                    selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);

                    selection.Font.Color = color;
                    selection.EndKey(Microsoft.Office.Interop.Word.WdUnits.wdLine);
                    selection.InsertAfter("\n");
                }


                // The participant PIN is written whether or not the moderator section was shown,
                // and it is followed by the phone encryption disclaimer.
                selection.InsertAfter(IxsaLio.Resources.AddInResources.textBodyPin + " " + schedulerResponse.pin.ToString());

                selection.EndKey(Microsoft.Office.Interop.Word.WdUnits.wdLine);
                selection.InsertAfter("\n");


                selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);

                selection.InsertAfter(IxsaLio.Resources.AddInResources.textBodyE2EEPhoneDisclaimer);
                selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);

            }
            else
            {
                selection.EndKey(Microsoft.Office.Interop.Word.WdUnits.wdLine);
                selection.InsertAfter("\n");
                selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);

                // Reached when the response is null or has no callNumbers list; the room link
                // above has still been written in this case.
                selection.InsertAfter(bodynophonedialin);
            }
            selection.InsertAfter("\n");
            selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);
            selection.InsertAfter("\n");
            selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);

            selection.Range.Collapse(Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseEnd);

            // Each pair's Key is true when its Value is a link. Links become hyperlinks that
            // display the link itself, and other pieces are inserted as plain text, in order.
            // EndKey after each piece keeps the cursor at the line end so the next piece follows
            // directly.
            foreach (KeyValuePair<bool, string> text in Utils.SplitToTextAndHyperlinks(bodydisclaimer))
            {
                if (text.Key)
                {
                    wordDoc.Hyperlinks.Add(selection.Range, text.Value, oMissing, oMissing, text.Value, oMissing);
                    selection.EndKey(Microsoft.Office.Interop.Word.WdUnits.wdLine);
                }
                else
                {
                    selection.InsertAfter(text.Value);
                    selection.EndKey(Microsoft.Office.Interop.Word.WdUnits.wdLine);
                }
            }


            selection.EndKey(Microsoft.Office.Interop.Word.WdUnits.wdLine);
            selection.InsertAfter("\n");
            selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);

            //Download links
            wordDoc.Hyperlinks.Add(selection.Range, IxsaLio.Resources.AddInResources.textLinkDownloadApp, oMissing, oMissing, IxsaLio.Resources.AddInResources.textMessageDownloadApp, oMissing);
            selection.EndKey(Microsoft.Office.Interop.Word.WdUnits.wdLine);

            selection.InsertAfter(" | ");
            selection.EndKey(Microsoft.Office.Interop.Word.WdUnits.wdLine);
            // The download and help links share one line, separated by " | ".
            wordDoc.Hyperlinks.Add(selection.Range, IxsaLio.Resources.AddInResources.textLinkMessageHelp, oMissing, oMissing, IxsaLio.Resources.AddInResources.textMessageHelp, oMissing);

            selection.EndKey(Microsoft.Office.Interop.Word.WdUnits.wdLine);

            selection.InsertAfter("\n");
            selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);

            //Web
            selection.EndKey(Microsoft.Office.Interop.Word.WdUnits.wdLine);
            selection.InsertAfter("\n");
            selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);
            selection.EndKey(Microsoft.Office.Interop.Word.WdUnits.wdLine);
            selection.InsertAfter("\n");
            selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);

            wordDoc.Hyperlinks.Add(selection.Range, "https://" + Properties.Settings.Default.Domain, oMissing, oMissing, IxsaLio.Resources.AddInResources.textMessageSchedulerWeb, oMissing);
            selection.EndKey(Microsoft.Office.Interop.Word.WdUnits.wdLine);

            //3d region separator
            selection.InsertAfter("\n");
            selection.MoveDown(Microsoft.Office.Interop.Word.WdUnits.wdLine, Type.Missing, Type.Missing);
            selection.InsertAfter("\n__________________________________________________________________");


            // Selecting all and collapsing to the start leaves the cursor at the top of the body
            // after the block has been written.
            wordDoc.Select();
            selection.Collapse(Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseStart);


            // This is the only return, so the result is always true. A failing Word or Outlook
            // call surfaces as an exception, and any text already inserted stays in the body.
            return true;
        }

        /// <summary>
        /// The check is delegated to Utils.isTalvariaInvite.
        /// </summary>
        public static bool isTalvariaInvite(Outlook.AppointmentItem appointmentItem)
        {
            // The result is whatever Utils.isTalvariaInvite returns for the same appointment.
            return Utils.isTalvariaInvite(appointmentItem);
        }

    }
}
