/*
 * Builds an HTML support request from a technician form and sends it through the static mail
 * helper. It returns a fixed thank-you text, or an error string if building or sending throws. It
 * fills mail's receiver, subject, body and sender fields before calling mail.dSendIxtevo.
 * eReciver2 is left untouched, so it keeps whatever an earlier caller set.
 */
using System;
using System.Net;

namespace ZalteTia
{
    public static class AssSendEmail
    {
        public static string SendEmailFromTechForm(int usersSnif, string sender, string cName, string cCompanyName, string cPhone, string cUrgency, string cMessage, string cSkypeName)
        {
            string snif = usersSnif.ToString();
            string thanksMessage = "הפרטים נקלטו תודה על פנייתך";

            string dateNow = DateTime.Now.ToString("dd/MM/yy HH:mm");
            string bodyStart = "<h2>"+ $"קריאת שירות חן טל-באמצעות טופס מאסיסטנט, התקבלה ב {dateNow}" + "</h2>";
            
            try
            {
                               mail.aReciver = "support@helpdesk.example";
                mail.bSubject = "★תמיכה חן טל - אסיסטנט★ קריאת שירות urgent";
                // Each user value passes through WebUtility.HtmlEncode so any markup shows as
                // text; for example, "<b>" becomes "&lt;b&gt;". The branch number is an int and
                // goes in as is.
                mail.cBody = "<div dir=\"rtl\">" + $"<br />{bodyStart}" + "<table border=\"1\">" + "<tr>" + 
                    $"<td>פרטי הפונה: </td><td>{WebUtility.HtmlEncode(cName)}</td></tr><tr><td>מחברה: </td><td>{WebUtility.HtmlEncode(cCompanyName)}</td></tr><tr>" +
                    $"<td>כתובת מייל: </td><td>{WebUtility.HtmlEncode(sender)}</td>"+
                    $"</tr>" +
                    $"<tr>"+
                        $"<td>טלפון: </td>"+
                        $"<td>{WebUtility.HtmlEncode(cPhone)}</td>"+
                    $"</tr>" +
                    $"<tr>" +
                        $"<td>שם סקייפ: </td>" +
                        $"<td>{WebUtility.HtmlEncode(cSkypeName)}</td>" +
                        $"</tr>" +
                    $"<tr>" +
                        $"<td>מהות התקלה: </td>"+
                        $"<td>{WebUtility.HtmlEncode(cMessage)}</td>" +
                        $"</tr>"+
                        $"<tr>" +
                            $"<td>דחיפות: </td>" +
                            $"<td>{WebUtility.HtmlEncode(cUrgency)}</td>" +
                        $"</tr>" +
                        $"<tr>" +
                            $"<td>שייך לסניף: </td>" +
                            $"<td>{snif}</td>" +
                        $"</tr>" +
                    $"</table>" + "</div>";
                // The From address is the submitter's own. An empty or malformed value makes
                // MailAddress throw inside Send before its SMTP try block, so the error lands in
                // the catch below.
                mail.dSender = sender;
                // The "okMail" or error text this call returns is not read. An SMTP failure that
                // Send reports as a string therefore still ends in the thank-you message.
                mail.dSendIxtevo();
            }
            catch (Exception exEmail)
            {
                return "Mail NotSent Error: " + exEmail.ToString();
            }
            return thanksMessage;
        }
    }
}
