// Sends one WhatsApp text through the SDK and prints what the server answered.
// dotnet run --project examples/SendMessage -- <url ending in /> <api key> <number> <text>
using System;
using Jalnotia.CRM.SDK;
using Jalnotia.CRM.SDK.Helpers;
using Jalnotia.CRM.SDK.WhatsappApiV3.Models;

var crm = new JalnotiaCRMApiClient(args[0], args[1]);
try
{
    var sent = await crm.WhatsappClient.SendMessage(new SendWhatsappMessage { To = args[2], Message = args[3], InstanceID = 1 });
    Console.WriteLine($"MessageID: {sent.MessageID}, MessageStatus: {sent.MessageStatus}");
}
catch (ConnectionException e)
{
    Console.WriteLine($"Refused: {e.Message}");
    return 1;
}
return 0;
