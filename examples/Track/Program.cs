// Fetches one shipment from the tracking proxy server and prints its fields.
// Arguments: server address, login, password, token, track code.
using System;
using pocta;

russianspost p = new russianspost();
p.server = args[0];
p.tokenn = args[3];
p.connect(args[1], args[2], args[4]);
string reply = p.getdata();
p.disconnect();
String[] r = p.getdata(reply);

Console.WriteLine("barcode: " + r[p.barcode]);
Console.WriteLine("statys: " + r[p.statys]);
Console.WriteLine("indexpoluk: " + r[p.indexpoluk]);
Console.WriteLine("namepoluk: " + r[p.namepoluk]);
Console.WriteLine("typeot: " + r[p.typeot]);
Console.WriteLine("massa: " + r[p.massa]);
Console.WriteLine("ot: " + r[p.ot]);
Console.WriteLine("dod: " + r[p.dod]);
Console.WriteLine("otsl: " + r[8]);
