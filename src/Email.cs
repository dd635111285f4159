/*
 * Emails a map: Wyslij puts the author and map name in the subject and the given text in the body,
 * then sends it over SSL SMTP on port 587 to the host in serwer.
 */
using UnityEngine;
using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;



public class Email : MonoBehaviour
{
	// The mail server's host.
	public string serwer = "smtp.wp.pl";

	public void Wyslij(string nazwaMapy, string autor, string zawartosc){
		using MailMessage mail = new MailMessage ();
		mail.From = new MailAddress("sender@mail.example");
		mail.To.Add ("maps@mail.example");
		mail.Subject = "Autor: "+autor+" Nazwa: "+nazwaMapy;
		mail.Body = zawartosc;

		using SmtpClient smtpClient = new SmtpClient (serwer);
		smtpClient.Port = 587;
		smtpClient.Credentials = new System.Net.NetworkCredential ("sender@mail.example", "<SMTP_PASSWORD>");
		smtpClient.EnableSsl = true;

		// Set process-wide on ServicePointManager, this accepts a server certificate only when
		// there are no policy errors.
		ServicePointManager.ServerCertificateValidationCallback = delegate(object s, X509Certificate
			certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) { return sslPolicyErrors == SslPolicyErrors.None; };
		smtpClient.Send (mail);
	}
}
