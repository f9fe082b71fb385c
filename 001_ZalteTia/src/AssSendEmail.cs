using System;

namespace ZalteTia
{
    public static class AssSendEmail
    {
        public static string SendEmailFromTechForm(int usersSnif, string sender, string cName, string cCompanyName, string cPhone, string cUrgency, string cMessage, string cSkypeName)
        {
            string snif = usersSnif.ToString();
            string volTempMessage = "הפרטים נקלטו תודה על פנייתך";

            string dateNow = DateTime.Now.ToString("dd/MM/yy HH:mm");
            string bodyStart = "<h2>"+ $"קריאת שירות חן טל-באמצעות טופס מאסיסטנט, התקבלה ב {dateNow}" + "</h2>";
            
            try
            {
                               mail.aReciver = "support@helpdesk.example";
                mail.bSubject = "★תמיכה חן טל - אסיסטנט★ קריאת שירות urgent";
                mail.cBody = "<div dir=\"rtl\">" + $"<br />{bodyStart}" + "<table border=\"1\">" + "<tr>" + 
                    $"<td>פרטי הפונה: </td><td>{cName}</td></tr><tr><td>מחברה: </td><td>{cCompanyName}</td></tr><tr>" +
                    $"<td>כתובת מייל: </td><td>{sender}</td>"+
                    $"</tr>" +
                    $"<tr>"+
                        $"<td>טלפון: </td>"+
                        $"<td>{cPhone}</td>"+
                    $"</tr>" +
                    $"<tr>" +
                        $"<td>שם סקייפ: </td>" +
                        $"<td>{cSkypeName}</td>" +
                        $"</tr>" +
                    $"<tr>" +
                        $"<td>מהות התקלה: </td>"+
                        $"<td>{cMessage}</td>" +
                        $"</tr>"+
                        $"<tr>" +
                            $"<td>דחיפות: </td>" +
                            $"<td>{cUrgency}</td>" +
                        $"</tr>" +
                        $"<tr>" +
                            $"<td>שייך לסניף: </td>" +
                            $"<td>{snif}</td>" +
                        $"</tr>" +
                    $"</table>" + "</div>";
                mail.dSender = sender;
                mail.dSendIxtevo();
            }
            catch (Exception exEmail)
            {
                return "Mail NotSent Error: " + exEmail.ToString();
            }
            return volTempMessage;
        }
    }
}
