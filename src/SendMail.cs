/*
 * Sends one plain-text email by speaking SMTP over a TCP connection to port 25 and copies each
 * server reply line into a ComboBox. The short Send passes the stored server and sender to the
 * full overload, which writes HELO, MAIL FROM, RCPT TO, DATA, the message and QUIT in that order,
 * with a reply check between steps. Reply raises InvalidOperationException on a bad reply, and the
 * overload turns that into an "Error: " string; a finished session returns "OK". StripLineBreaks
 * and DotStuff prepare caller text before it is written.
 */
using System;
using System.Net.Sockets;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace VALNODEX
{
    public class SendMail
    {
        /// <summary>
        /// Defaults for the short Send overload; only the constructors set them.
        /// </summary>
        private string _SMTPServer;
        private string _From;

        public SendMail(string SMTPServer, string From)
        {
            this._From = From;
            this._SMTPServer = SMTPServer;
        }

        public SendMail()
        {
            this._From = "";
            this._SMTPServer = "";
        }

        public string Send(string To, string Subject, string Message,ComboBox log)
        {
            return Send(_SMTPServer, _From, To, Subject, Message,log);
        }

        public string Send(string SMTPServer, string From, string To, string Subject, string Message,ComboBox log)
        {
            TcpClient client = new TcpClient(SMTPServer, 25);

            string result;
            String sCommand;
            const string endl = "\r\n";
            Byte[] bCommand;

            // Cleared first, so the list holds only this session's replies.
            log.Items.Clear();
            try
            {
                NetworkStream nwstream = client.GetStream();
                // Commands go out as raw bytes on nwstream while this reader takes reply lines
                // from the same connection.
                StreamReader reader = new StreamReader(client.GetStream());

                // The server greeting must start with "2" before HELO is sent.
                Reply(reader, log, "2");

                sCommand  = "HELO " + System.Net.Dns.GetHostName() + endl;
                bCommand  = Encoding.ASCII.GetBytes(sCommand);
                nwstream.Write(bCommand, 0, bCommand.Length);
                Reply(reader, log, "2");

                sCommand  = "MAIL FROM: <" + StripLineBreaks(From) + ">" + endl;
                bCommand  = Encoding.ASCII.GetBytes(sCommand);
                nwstream.Write(bCommand, 0, bCommand.Length);
                Reply(reader, log, "2");

                sCommand  = "RCPT TO: <" + StripLineBreaks(To) + ">" + endl;
                bCommand  = Encoding.ASCII.GetBytes(sCommand);
                nwstream.Write(bCommand, 0, bCommand.Length);
                Reply(reader, log, "2");

                sCommand  = "DATA " + endl;
                bCommand  = Encoding.ASCII.GetBytes(sCommand);
                nwstream.Write(bCommand, 0, bCommand.Length);
                // DATA needs a "3" reply, meaning the server is waiting for the message text.
                Reply(reader, log, "3");

                // A blank line ends the header. The message ends at a line holding only ".";
                // DotStuff keeps body lines from making that line early.
                sCommand  = "SUBJECT: " + StripLineBreaks(Subject) + endl + endl + DotStuff(Message) + endl + "."+endl;
                bCommand  = Encoding.ASCII.GetBytes(sCommand);
                nwstream.Write(bCommand, 0, bCommand.Length);
                Reply(reader, log, "2");

                sCommand  = "QUIT " + endl;
                bCommand  = Encoding.ASCII.GetBytes(sCommand);
                nwstream.Write(bCommand, 0, bCommand.Length);
                // The QUIT reply is logged but its code is not checked.
                log.Items.Add( reader.ReadLine() );

                nwstream.Close();
                reader.Close();

                result = "OK";
            }
            catch(InvalidOperationException ex)
            {
                result = "Error: " + ex.ToString();
            }
            finally
            {
                // Runs after success or the caught error, releasing the connection.
                client.Close();
            }

            return result;
        }

        private static void Reply(StreamReader reader, ComboBox log, string code)
        {
            // A reply that does not start with the expected digit (2: done, 3: go on), or a closed
            // connection, ends the send as an error.
            string reply = reader.ReadLine();
            if (reply != null)
                log.Items.Add(reply);
            if (reply == null || !reply.StartsWith(code))
                throw new InvalidOperationException(reply);
        }

        /// <summary>
        /// Removing CR and LF keeps a value on its one command line, so "a\r\nRCPT TO:&lt;b&gt;"
        /// becomes "aRCPT TO:&lt;b&gt;". Null is returned unchanged.
        /// </summary>
        private static string StripLineBreaks(string value)
        {
            if (value == null)
                return null;
            return value.Replace("\r", "").Replace("\n", "");
        }

        private static string DotStuff(string value)
        {
            if (value == null)
                return null;
            // CRLF, lone CR and lone LF all become LF before the split, then CRLF rejoins them;
            // for example "a\r\n.b\rc" gives "a\r\n..b\r\nc".
            string[] lines = value.Replace("\r\n", "\n").Replace("\r", "\n").Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].StartsWith("."))
                    lines[i] = "." + lines[i];
            }
            return string.Join("\r\n", lines);
        }
    }
}
