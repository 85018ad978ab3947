using System.Net;
using System.Threading.Tasks;
using AlnoBex;
using Bravotec.Server;
using UnityEngine;
using Xunit;

public class ServerCallTests : GameTest
{
    [Fact]
    public void ServerCallGivesCompleteWithTheTextOrErrorWhenNothingAnswers()
    {
        HttpListener listener = new HttpListener();
        // Fixed port, so this fails if another process holds 8799.
        listener.Prefixes.Add("http://127.0.0.1:8799/");
        listener.Start();
        Task.Run(() =>
        {
            // Answers exactly three requests, one per call in the first batch, echoing the form
            // body.
            for (int i = 0; i < 3; i++)
            {
                HttpListenerContext ctx = listener.GetContext();
                string body = new System.IO.StreamReader(ctx.Request.InputStream).ReadToEnd();
                byte[] answer = System.Text.Encoding.UTF8.GetBytes("got " + body);
                ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                ctx.Response.Close();
            }
        });
        // Clears any proxy set elsewhere so the calls go straight to this listener.
        System.Environment.SetEnvironmentVariable("http_proxy", null);
        WWWForm form = new WWWForm();
        form.AddField("TASK", "PING");
        string text = null; ServerMesagge? withString = null, plain = null, plainAction = null, withData = null; WWW data = null;
        Engine.Run(() =>
        {
            ServerCall.GetInstance().CallServerAndWaitForString("http://127.0.0.1:8799/x", form, (m, t) => { withString = m; text = t; });
            // The first batch uses the ServerCallComplete delegate overload and the second the
            // Action overload, so both report.
            ServerCall.GetInstance().CallServerWithMessage("http://127.0.0.1:8799/x", form, new ServerCall.ServerCallComplete(m => plain = m));
            ServerCall.GetInstance().CallServerAndWaitForData("http://127.0.0.1:8799/x", form, (m, w) => { withData = m; data = w; });
        });
        Engine.Frames(2);
        // With the listener stopped nothing answers. The second batch must give Error, a non-empty
        // error text and null data.
        listener.Stop();
        Assert.Equal(ServerMesagge.Complete, withString);
        Assert.Equal("got TASK=PING", text);
        Assert.Equal(ServerMesagge.Complete, plain);
        Assert.Equal(ServerMesagge.Complete, withData);
        Assert.Equal("got TASK=PING", data.text);

        string error = null;
        Engine.Run(() =>
        {
            ServerCall.GetInstance().CallServerAndWaitForString("http://127.0.0.1:8799/x", form, (m, t) => { withString = m; error = t; });
            ServerCall.GetInstance().CallServerWithMessage("http://127.0.0.1:8799/x", form, (System.Action<ServerMesagge>)(m => plainAction = m));
            ServerCall.GetInstance().CallServerAndWaitForData("http://127.0.0.1:8799/x", form, (m, w) => { withData = m; data = w; });
        });
        Engine.Frames(2);
        Assert.Equal(ServerMesagge.Error, withString);
        Assert.False(string.IsNullOrEmpty(error));
        Assert.Equal(ServerMesagge.Error, plainAction);
        Assert.Equal(ServerMesagge.Error, withData);
        Assert.Null(data);
    }

    [Fact]
    public void EvraniaWithItsEmptyUrlReportsNoConnection()
    {
        EvraniaMessage? got = null;
        // The callback returns the message it receives.
        Engine.Run(() => EvraniaSDK.GetInstance().StartEvrania("dev-1", m => { got = m; return m; }));
        Engine.Frames(2);
        Assert.Equal(EvraniaMessage.NoConnection, got);
    }
}
