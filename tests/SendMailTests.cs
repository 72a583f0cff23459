using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using VALNODEX;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SendMailTests
{
	// An SMTP server on 127.0.0.1:25 for one session. It answers RCPT with rcptReply and returns the
	// lines it received.
	static List<string> Serve(string rcptReply, Action send)
	{
		var listener = new TcpListener(IPAddress.Loopback, 25);
		listener.Start();
		var received = new List<string>();
		var server = new Thread(() =>
		{
			using (var client = listener.AcceptTcpClient())
			{
				var reader = new StreamReader(client.GetStream());
				var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
				writer.WriteLine("220 ready");
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					received.Add(line);
					if (line.StartsWith("HELO")) writer.WriteLine("250 hello");
					else if (line.StartsWith("MAIL")) writer.WriteLine("250 sender ok");
					else if (line.StartsWith("RCPT")) writer.WriteLine(rcptReply);
					else if (line.StartsWith("DATA")) writer.WriteLine("354 go ahead");
					else if (line == ".") writer.WriteLine("250 queued");
					else if (line.StartsWith("QUIT")) { writer.WriteLine("221 bye"); break; }
				}
			}
		});
		server.Start();
		send();
		// Join fails the test after five seconds if the session never reaches QUIT or a closed
		// connection, and stopping the listener then frees port 25 for the next test.
		Assert.True(server.Join(5000));
		listener.Stop();
		return received;
	}

	[Fact]
	public void Send_LogsEachReplyAndSendsTheMail()
	{
		var log = new ComboBox();
		log.Items.Add("old reply");
		string result = null;

		// Line breaks are expected to vanish from the addresses and the subject, so the subject's
		// "RCPT TO" stays text. Body lines that start with a dot get one more dot: ".x" becomes
		// "..x" and "." becomes ".." before the closing ".".
		var received = Serve("250 recipient ok", () => result = new SendMail("127.0.0.1", "tag@\r\nvalnodex.hu").Send("cel@valnodex.hu\n", "Gyules\r\nRCPT TO: <x>", "Kedves Tag!\r\n.x\r\n.", log));

		Assert.Equal("OK", result);
		// The "old reply" added above is absent, so Send is expected to clear the log first.
		Assert.Equal(new object[] { "220 ready", "250 hello", "250 sender ok", "250 recipient ok", "354 go ahead", "250 queued", "221 bye" }, log.Items.Cast<object>().ToArray());
		Assert.Equal(new[] { "HELO " + Dns.GetHostName(), "MAIL FROM: <tag@valnodex.hu>", "RCPT TO: <cel@valnodex.hu>", "DATA ", "SUBJECT: GyulesRCPT TO: <x>", "", "Kedves Tag!", "..x", "..", ".", "QUIT " }, received);
	}

	[Fact]
	public void Send_ReportsARejectedRecipientAsAnError()
	{
		var log = new ComboBox();
		string result = null;

		var received = Serve("550 no such user", () => result = new SendMail().Send("127.0.0.1", "tag@valnodex.hu", "senki@valnodex.hu", "s", "m", log));

		Assert.StartsWith("Error: ", result);
		Assert.Contains("550 no such user", result);
		Assert.Equal("550 no such user", log.Items[log.Items.Count - 1]);
		Assert.DoesNotContain("DATA ", received);
	}

	[Fact]
	public void Send_ThrowsWhenTheServerRefuses()
	{
		// Nothing listens on port 25 here, so the connection is refused.
		Assert.ThrowsAny<SocketException>(() => new SendMail().Send("127.0.0.1", "a@b.hu", "c@d.hu", "s", "m", new ComboBox()));
	}
}
