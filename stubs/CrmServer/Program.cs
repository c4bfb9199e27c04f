// Stand-in for the Jalnotia CRM server, which can't be had here. It keeps everything in memory
// (seeded from seed.json) and sends nothing to any phone: it prints one line for every WhatsApp
// or SMS message that the real server would send.
// Start: dotnet run --project stubs/CrmServer -- --urls http://127.0.0.1:5080 --apikey demo-key
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Jalnotia.CRM.SDK.ApiClient.SMS;
using Jalnotia.CRM.SDK.WhatsappApiV3.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Old = Jalnotia.CRM.SDK.ApiClient.Whatsapp;

namespace Jalnotia.CRM.Stubs
{
    public class BadRequest : Exception
    {
        public BadRequest(string why) : base(why) { }
    }

    public class Instance
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string State { get; set; }
    }

    public class Automation
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Template { get; set; }
    }

    public class Seed
    {
        public List<Instance> Instances { get; set; }
        public List<WhatsAppTemplate> Templates { get; set; }
        public List<Automation> Automations { get; set; }
    }

    public class CrmServer
    {
        const string Api = "api/v3.0/CRMApi/";
        static readonly Regex Placeholder = new Regex(@"\{\{(\d+)\}\}");

        readonly Seed seed;
        readonly List<Message> messages = new List<Message>();
        readonly HashSet<string> archived = new HashSet<string>();
        readonly List<NewsletterModel> newsletters = new List<NewsletterModel>();
        readonly Dictionary<string, Dictionary<string, bool>> groups = new Dictionary<string, Dictionary<string, bool>>(); // number -> admin
        readonly List<SMSTemplateModel> smsTemplates = new List<SMSTemplateModel>();

        CrmServer()
        {
            using var seedFile = new StreamReader(typeof(CrmServer).Assembly.GetManifestResourceStream("seed.json"));
            seed = JsonConvert.DeserializeObject<Seed>(seedFile.ReadToEnd());
        }

        public static void Main(string[] args) => Start(args).WaitForShutdown();

        /// <summary>Starts the stand-in with --urls and --apikey; a port of 0 takes a free one (see Urls).</summary>
        public static WebApplication Start(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var app = builder.Build();
            var server = new CrmServer();
            var key = app.Configuration["apikey"];
            app.Run(context => server.Serve(context, key));
            app.Start();
            return app;
        }

        async Task Serve(HttpContext context, string key)
        {
            var path = string.Join("/", context.Request.Path.Value.Split('/', StringSplitOptions.RemoveEmptyEntries));
            var response = context.Response;
            if (key == null || context.Request.Headers["ApiKey"] != key)
            {
                response.StatusCode = StatusCodes.Status401Unauthorized;
                return;
            }
            if (path.StartsWith("media/"))
            {
                var media = Media(path.Substring(6));
                if (media == null) response.StatusCode = StatusCodes.Status404NotFound;
                else
                {
                    response.ContentType = media.MimeType;
                    await response.Body.WriteAsync(Convert.FromBase64String(media.Data));
                }
                return;
            }
            var body = await new StreamReader(context.Request.Body).ReadToEndAsync();
            object answer;
            try
            {
                var host = $"{context.Request.Scheme}://{context.Request.Host}/";
                lock (this) answer = Answer(path.StartsWith(Api) ? path.Substring(Api.Length) : path, body, context.Request.Query, host);
            }
            catch (BadRequest e)
            {
                response.StatusCode = StatusCodes.Status400BadRequest;
                answer = new { Errors = new[] { e.Message } };
            }
            if (answer == null)
            {
                response.StatusCode = StatusCodes.Status404NotFound;
                return;
            }
            response.ContentType = "application/json";
            await response.WriteAsync(JsonConvert.SerializeObject(answer));
        }

        object Answer(string route, string body, IQueryCollection query, string host)
        {
            T In<T>() => JsonConvert.DeserializeObject<T>(body) ?? throw new BadRequest("No request body");
            switch (route)
            {
                case "Whatsapp/SendMessage": return Sent(Send(In<SendWhatsappMediaMessage>(), "chat"));
                case "Whatsapp/SendMedia": return Sent(Send(In<SendWhatsappMediaMessage>(), "media"));
                case "Whatsapp/SendListMessage": return Sent(Send(In<SendWhatsappMediaMessage>(), "list"));
                case "Whatsapp/SendButtonMessage": return Sent(Send(In<SendWhatsappMediaMessage>(), "button"));
                case "Whatsapp/SendFlowMessage": return Sent(Send(In<SendWhatsappMediaMessage>(), "flow"));
                case "Whatsapp/SendTemplate":
                    var send = In<SendWhatsappTemplateModel>();
                    return SendTemplate(send.To, send.Template, send.Parameters?.Paramaters, null);
                case "Whatsapp/GetTemplates": return Templates(int.Parse(query["instanceid"]));
                case "Whatsapp/GetTemplateParameters":
                    var template = Templates(int.Parse(query["instanceid"])).FirstOrDefault(t => t.Name == query["templatename"])
                        ?? throw new BadRequest($"Unknown template {query["templatename"]}");
                    var names = Placeholder.Matches(template.RAWTemplate).Select(m => m.Groups[1].Value).Distinct().ToArray();
                    return new WhatsappParameters { ParamaterNames = names, TemplateBody = template.RAWTemplate };
                case "Whatsapp/DefineAutomation": return new JsonResult { Value = Automation(int.Parse(query["automationid"])), StatusCode = StatusCodes.Status200OK };
                case "Whatsapp/StartAutomation":
                    var start = In<StartAutomationModel>();
                    return SendTemplate(start.To, Automation(start.AutomationID).Template, start.Parameters, Guid.NewGuid());
                case "Whatsapp/GetMessageStatus":
                    var status = In<MessageStatusModel>();
                    if (!messages.Any(m => m.MessageID == status.MessageID.ToString())) throw new BadRequest($"Unknown message {status.MessageID}");
                    status.Status = "sent";
                    return status;
                case "Whatsapp/GetStatus":
                    var instanceId = In<GetWhatsappStatusModel>().InstanceID;
                    var instance = seed.Instances.FirstOrDefault(i => i.ID == instanceId);
                    return instance == null ? new StateModel { Error = $"Unknown instance {instanceId}" } : new StateModel { Success = true, State = instance.State };
                case "Whatsapp/ArchiveChat":
                    var chat = In<ArchiveChat>().ChatId;
                    if (!messages.Any(m => m.ChatID == chat)) return false;
                    archived.Add(chat);
                    return true;
                case "Whatsapp/GetMessagesSince":
                    var since = In<GetMessagesSinceModel>();
                    return messages.Where(m => m.ChatID == since.ContactID && m.MessageDate >= since.Since).ToList();
                case "Whatsapp/AllowedToSend":
                    var contact = In<AllowedToSendModel>().ContactID ?? "";
                    return Regex.IsMatch(contact, @"^\+?\d{8,15}$")
                        ? new ContactQueryResult { IsSuccess = true, ChatID = contact }
                        : new ContactQueryResult { ErrorCode = 1, Error = $"{contact} is not a mobile number" };
                case "Whatsapp/CreateNewsletter":
                    var created = In<CreateNewsletterModel>().newsletter;
                    if (string.IsNullOrEmpty(created?.Name)) throw new BadRequest("Name is empty");
                    created.ID = newsletters.Select(n => n.ID).DefaultIfEmpty().Max() + 1;
                    newsletters.Add(created);
                    return created;
                case "Whatsapp/GetNewsletters":
                    var active = In<GetNewslettersModel>().ShowActive;
                    return newsletters.Where(n => !active || n.SentDate == null).ToList();
                case "Whatsapp/ApproveNewsletter":
                    var approve = In<ApproveNewsletterModel>();
                    var approved = newsletters.FirstOrDefault(n => n.ID == approve.NewsletterId);
                    if (approved == null) return false;
                    approved.Approved = true;
                    approved.Total = approve.Emails?.Count ?? 0;
                    if (approved.ScheduledDate == null || approved.ScheduledDate <= DateTime.Now)
                    {
                        approved.SentDate = DateTime.Now;
                        approved.Sent = approved.Total;
                    }
                    return true;
                case "Whatsapp/DeleteNewsletter":
                    var deleteId = In<DeleteNewsletterModel>().NewsletterId;
                    return newsletters.RemoveAll(n => n.ID == deleteId && n.SentDate == null) > 0;
                case "Whatsapp/GetMediaUrl":
                    var id = (string)query["messageId"];
                    return Media(id) != null
                        ? new Old.MessagesRoot<string> { Success = true, Data = host + "media/" + id, MessageID = id }
                        : new Old.MessagesRoot<string> { MessageID = id, Message = $"No media for message {id}" };
                case "Whatsapp/CreateGroup":
                    var group = In<Old.CreateGroupModel>();
                    if (string.IsNullOrEmpty(group.Name)) throw new BadRequest("Name is empty");
                    var groupId = Guid.NewGuid().ToString("N") + "@g.us";
                    groups[groupId] = (group.Ids ?? new string[0]).Distinct().ToDictionary(n => n, n => false);
                    return groupId;
                case "Whatsapp/AddParticipant":
                    var add = In<Old.GroupParticipantAction>();
                    return add.Number != null && Group(add).TryAdd(add.Number, false);
                case "Whatsapp/RemoveParticipant":
                    var remove = In<Old.GroupParticipantAction>();
                    return Group(remove).Remove(remove.Number ?? "");
                case "Whatsapp/PromoteParticipant": return SetAdmin(In<Old.GroupParticipantAction>(), true);
                case "Whatsapp/DemoteParticipant": return SetAdmin(In<Old.GroupParticipantAction>(), false);
                case "SMS/CreateSMSTemplate":
                    var smsTemplate = In<SMSTemplateModel>();
                    if (string.IsNullOrEmpty(smsTemplate.Message)) throw new BadRequest("Message is empty");
                    smsTemplate.ID = smsTemplates.Count + 1;
                    smsTemplates.Add(smsTemplate);
                    return smsTemplate;
                case "SMS/SendSms":
                    var sms = In<SendSmsModel>();
                    return SendSms(sms.message, sms.clients);
                case "SMS/SendSmsTemplate":
                    var smsFromTemplate = In<SendSmsTemplateModel>();
                    var message = smsTemplates.FirstOrDefault(t => t.ID == smsFromTemplate.smsTemplateId)?.Message
                        ?? throw new BadRequest($"Unknown SMS template {smsFromTemplate.smsTemplateId}");
                    return SendSms(message, smsFromTemplate.clients);
                default: return null;
            }
        }

        List<WhatsAppTemplate> Templates(int instanceId) =>
            seed.Templates.Where(t => t.WhatsappTemplateInstanceLinks.Any(l => l.WhatsappInstanceID == instanceId)).ToList();

        ChatMedia Media(string messageId)
        {
            lock (this) return messages.FirstOrDefault(m => m.HasMedia && m.MessageID == messageId)?.Media;
        }

        Automation Automation(int id) =>
            seed.Automations.FirstOrDefault(a => a.ID == id) ?? throw new BadRequest($"Unknown automation {id}");

        Message Send(SendWhatsappMediaMessage send, string type)
        {
            if (string.IsNullOrEmpty(send.To)) throw new BadRequest("To is empty");
            var hasMedia = send.AttachmentBase64 != null;
            var message = new Message
            {
                MessageID = Guid.NewGuid().ToString(), ChatID = send.To, ToID = send.To, FromMe = true, MessageDate = DateTime.Now,
                Content = send.Message, Type = type, MessageType = type, MimeType = send.AttachmentMimetype, HasMedia = hasMedia,
                Media = hasMedia ? new ChatMedia { MimeType = send.AttachmentMimetype, Data = send.AttachmentBase64 } : null
            };
            messages.Add(message);
            Console.WriteLine($"WhatsApp {type} to {send.To}: {send.Message}" + (hasMedia ? $" [{send.AttachmentName}, {send.AttachmentMimetype}]" : ""));
            return message;
        }

        static SendResultModel Sent(Message message) =>
            new SendResultModel { Success = true, ToID = message.ToID, MessageID = message.MessageID, MessageStatus = "sent" };

        SendTemplateResultModel SendTemplate(string to, string name, string[] values, Guid? automationId)
        {
            var template = seed.Templates.FirstOrDefault(t => t.Name == name) ?? throw new BadRequest($"Unknown template {name}");
            values ??= new string[0];
            var text = Placeholder.Replace(template.RAWTemplate, m => int.Parse(m.Groups[1].Value) is var n && n >= 1 && n <= values.Length ? values[n - 1] : m.Value);
            var sent = Sent(Send(new SendWhatsappMediaMessage { To = to, Message = text }, "template"));
            return new SendTemplateResultModel
            {
                FormattedMessage = text, AutomationID = automationId, Success = true, ToID = sent.ToID, MessageID = sent.MessageID, MessageStatus = sent.MessageStatus
            };
        }

        Dictionary<string, bool> Group(Old.GroupParticipantAction action) =>
            groups.GetValueOrDefault(action.ID ?? "") ?? new Dictionary<string, bool>();

        bool SetAdmin(Old.GroupParticipantAction action, bool admin)
        {
            var group = Group(action);
            if (!group.TryGetValue(action.Number ?? "", out var wasAdmin) || wasAdmin == admin) return false;
            group[action.Number] = admin;
            return true;
        }

        static bool SendSms(string message, List<SendSMSInformation> clients)
        {
            if (string.IsNullOrEmpty(message)) throw new BadRequest("message is empty");
            if (clients == null || clients.Count == 0) throw new BadRequest("No clients to send to");
            foreach (var client in clients) Console.WriteLine($"SMS to {client.number}: {message}");
            return true;
        }
    }
}
