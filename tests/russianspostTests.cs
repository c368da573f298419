using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using pocta;
using Xunit;

public class russianspostTests
{
    [Fact]
    public void parse_puts_each_value_in_its_slot()
    {
        russianspost p = new russianspost();
        String[] r = p.getdata("""
            {"barcode": "RA123456789RU", "statys": "Вручение", "poluk": {"index": "101000", "name": "Москва"},
             "typeot": "ОПС", "massa": 250, "user": {"ot": "Иванов", "do": "Петров"},
             "otsl": [{"date": "01.11.2026", "oper": "Приём", "index": "190000"}]}
            """);

        Assert.Equal("RA123456789RU", r[p.barcode]);
        Assert.Equal("Вручение", r[p.statys]);
        Assert.Equal("101000", r[p.indexpoluk]);
        Assert.Equal("Москва", r[p.namepoluk]);
        Assert.Equal("ОПС", r[p.typeot]);
        Assert.Equal("250", r[p.massa]);
        Assert.Equal("Иванов", r[p.ot]);
        Assert.Equal("Петров", r[p.dod]);
        // Slot 8 holds the otsl list as JSON array text, so it is parsed again to read an entry.
        Assert.Equal("Приём", JArray.Parse(r[8])[0]["oper"].ToString());
    }

    [Fact]
    public void getdata_without_connect_throws()
    {
        russianspost p = new russianspost();
        Assert.Throws<InvalidOperationException>(() => p.getdata());
        p.connect("login", "password", "RA123456789RU");
        p.disconnect();
        // After connecting and then disconnecting, fetching throws again, just as it does before
        // any connect.
        Assert.Throws<InvalidOperationException>(() => p.getdata());
    }

    [Fact]
    public void fetch_gets_and_parses_a_shipment_from_the_server()
    {
        // Binding to port 0 lets the OS pick an unused port, and stopping the listener frees that
        // port for the HttpListener started next.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        string prefix = "http://127.0.0.1:" + port + "/";
        using HttpListener server = TrackingProxy.Program.start(prefix);
        JObject data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "shipments.json")));
        JToken account = data["account"];
        JProperty shipment = ((JObject)data["shipments"]).Properties().First();
        JToken s = shipment.Value;

        russianspost p = new russianspost();
        p.server = prefix + "php_client1.php";
        p.tokenn = (string)account["token"];
        p.connect((string)account["login"], (string)account["password"], shipment.Name);
        String[] r = p.getdata(p.getdata());
        p.disconnect();

        Assert.Equal(shipment.Name, r[p.barcode]);
        Assert.Equal((string)s["statys"], r[p.statys]);
        Assert.Equal((string)s["poluk"]["index"], r[p.indexpoluk]);
        Assert.Equal((string)s["poluk"]["name"], r[p.namepoluk]);
        Assert.Equal((string)s["typeot"], r[p.typeot]);
        Assert.Equal((string)s["massa"], r[p.massa]);
        Assert.Equal((string)s["user"]["ot"], r[p.ot]);
        Assert.Equal((string)s["user"]["do"], r[p.dod]);
        // DeepEquals compares JSON structure, so whitespace or formatting in r[8] does not affect
        // the result.
        Assert.True(JToken.DeepEquals(s["otsl"], JToken.Parse(r[8])));
    }
}
