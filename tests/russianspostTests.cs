using System;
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
        Assert.Equal("Приём", JArray.Parse(r[8])[0]["oper"].ToString());
    }

    [Fact]
    public void getdata_without_connect_throws()
    {
        russianspost p = new russianspost();
        Assert.Throws<InvalidOperationException>(() => p.getdata());
        p.connect("login", "password", "RA123456789RU");
        p.disconnect();
        Assert.Throws<InvalidOperationException>(() => p.getdata());
    }
}
