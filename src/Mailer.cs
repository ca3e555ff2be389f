using UnityEngine;

public class Mailer {
    public static void sendMail(string address, string subject, string body) {
        Application.OpenURL("mailto:" + address + "?subject=" + subject + "&body=" + body);
    }
}
