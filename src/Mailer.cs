using UnityEngine;

public class Mailer {
    /// <summary>
    /// The address is not escaped, so it must already be valid inside a mailto URL.
    /// </summary>
    public static void sendMail(string address, string subject, string body) {
        // The subject and body are escaped, so spaces, line breaks, '&' and '#' reach the mail app as written.
        Application.OpenURL("mailto:" + address + "?subject=" + System.Uri.EscapeDataString(subject) + "&body=" + System.Uri.EscapeDataString(body));
    }
}
