/*
 * Sends HTML mail over SMTP using message parts held in public static fields. Callers set
 * aReciver, bSubject, cBody, dSender and eReciver2, then call dSendIxtevo. That method reads the
 * fields plus the account from the library's config file and passes everything to Send.
 * SendCriticalFailureEmail fills the fields itself for a failure report. The fields are never
 * reset, so every value persists into later sends by any caller.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Net;
using System.Windows.Forms;

namespace ZalteTia
{
    #region MAIL

    public static class mail
    {
        /// <summary>
        /// Selects the explanation text and the subject suffix of a critical-failure mail.
        /// </summary>
        public enum CriticalFailureType
        {
            internetConnectivity,
            ServiceOffLine,
            Generic
        }

        // https://stackoverflow.com/questions/11620106/how-to-send-email-via-outlook-smtp-in-c
        public static string aReciver,  bSubject,   cBody, dSender, eReciver2;

        /// <returns>
        /// Return value is a boolean indication of wether the ==== okMail or a fail====
        /// </returns>
        public static bool SendCriticalFailureEmail(CriticalFailureType Cet, string ClinetAndPCIdentification, string exeptionMessage)
        {
            // Holds two comma-separated addresses, which MailAddressCollection.Add parses as
            // separate receivers. aReciver is not set here, so it keeps the last caller's value,
            // or stays null on first use and is skipped by Send.
            eReciver2 = " support@helpdesk.example, info@helpdesk.example";
            // The enum name goes into the subject as written, e.g. "ServiceOffLine".
            bSubject = "תקלה קריטית באסיסטנט מסוג " + Cet.ToString();
            string failureTypeExplanation = "";
            switch (Cet)
            {
                case CriticalFailureType.internetConnectivity:
                    {
                        if (File.Exists(Path.Combine(QuaviNo_init.CurrDir(), QuaviNo_init.SpecialFileNames.InterentFailedLog)))
                        {
                            string exceptionErrEmailMessage = File.ReadAllText(Path.Combine(QuaviNo_init.CurrDir(), QuaviNo_init.SpecialFileNames.InterentFailedLog));
                        }
                        failureTypeExplanation = " נמצאת במחשב שמתקשה להתחבר לאינטרנט ובלא מעט פעמים הבדיקות שלנו מראות שאינו מחובר לאינטרנט<br /> אם יש לך מה לעשות במידע הזה תטפל בזה.";
                    }
                    break;
                case CriticalFailureType.ServiceOffLine:
                    // This text ends with a label, so the exception message passed in reads as its
                    // continuation.
                    failureTypeExplanation = " נמצאת במחשב שהשירות לא נגיש אליו יש לבדוק שהשירות של אסיסטנט פעיל בדחיפות <br />:הודעת השגיאה שהתקבלה<br />";
                    break;
                case CriticalFailureType.Generic:
                    failureTypeExplanation = " נמצאת במחשב שכרגע מדווח על תקלה שלא ידוע מקורה";
                    break;
            }

            string csDivStart = "<div  dir='rtl' style='text-align:right;font-family: arial,sans-serif;'>";
            string csDivEnd = " </div>";
            // exeptionMessage is inserted without encoding, so callers may pass HTML such as the
            // rewritten service error.
            cBody = csDivStart + " התוכנה ממשתמש" + ClinetAndPCIdentification + " " + failureTypeExplanation + "<br />" + exeptionMessage + csDivEnd;
            // Overwrites dSender, so a later dSendIxtevo call that does not set a sender still
            // uses this address.
            dSender = "FailedCritical@assistant.Com";
            try
            {
                // Only the exact "okMail" string counts as sent. SMTP failures come back from Send
                // as message text and give false.
                return (dSendIxtevo() == "okMail");
            }
            catch (Exception exErrorEmail)
            {
                // Catches errors thrown outside Send's own try, such as config reading or address
                // parsing, logs them and falls through to false.
                QuaviNo_Ass1.W2Log("Exception Error While Sending CriticalFailureMail, Error Thrown:\r\n\t===> " + exErrorEmail.Message,true);
            }
            return false;
        }

        //===============================================================================
        public static string dSendIxtevo(string AttFileName = "")
        {
            string MailSent = "";

            string smtpServer = "smtp.gmail.com";
            // Port 587 with EnableSsl set in Send makes SmtpClient upgrade the connection with
            // STARTTLS.
            int Port = 587;
            string From = dSender;
            string To = aReciver;
            string To2 = eReciver2;
            string Subject = bSubject;
            string Body = cBody;
            // The mail account is a setting of the library: appSettings in ZalteTiaLib.dll.config.
            var smtpSettings = System.Configuration.ConfigurationManager.OpenExeConfiguration(typeof(mail).Assembly.Location).AppSettings.Settings;
            // The ?. turns a missing key into a null value instead of a NullReferenceException.
            string Account = smtpSettings["SmtpAccount"]?.Value;string PassWord = smtpSettings["SmtpPassword"]?.Value;
            // The default AttFileName of "" means no attachment.
            MailSent = Send(smtpServer, Port, Account, PassWord, From, To, Subject, Body, To2, AttFileName);
            return MailSent;
        }
        public static string Send(string smtpServer, int Port, string Account, string PassWord,
            string From, string To, string Subject, string Body, string To2 = "", string AttFileName = "")
        {
            // The local named mail hides the class name inside this method.
            MailMessage mail = new MailMessage();
            SmtpClient SmtpServer = new SmtpClient(smtpServer);
            mail.From = new MailAddress(From);
            // A null or empty receiver is skipped. If both are skipped, SmtpClient.Send throws for
            // lack of recipients, and the catch below returns that message.
            if (!string.IsNullOrEmpty(To))
            {
                mail.To.Add(To);
            }
            if (!string.IsNullOrEmpty(To2))
            {
                mail.To.Add(To2);
            }
            mail.Subject = Subject;
            mail.Body = Body;
            mail.IsBodyHtml = true;
            // Only "" means no attachment; any other value is loaded as a file path.
            if (AttFileName !=  "")
            {
                mail.Attachments.Add(new Attachment(AttFileName));
            }
            SmtpServer.Port = Port;
            // With null account values the credential is empty, and the server's rejection comes
            // back through the catch below.
            SmtpServer.Credentials = new System.Net.NetworkCredential(Account, PassWord);
            SmtpServer.EnableSsl = true;

            try
            {
                // Only this call is guarded; errors from building MailAddress or Attachment above
                // reach the caller as exceptions.
                SmtpServer.Send(mail);
                return "okMail";
            }
            catch (Exception exMail)
            {
                // Failures are returned as text instead of thrown, which is why callers compare
                // against "okMail".
                return exMail.Message;
            }
        }
    }
    #endregion




}
