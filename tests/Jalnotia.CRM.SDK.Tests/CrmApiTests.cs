using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Jalnotia.CRM.SDK.ApiClient.SMS;
using Jalnotia.CRM.SDK.Helpers;
using Jalnotia.CRM.SDK.WhatsappApiV3.Models;
using Jalnotia.CRM.Stubs;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Old = Jalnotia.CRM.SDK.ApiClient.Whatsapp;

namespace Jalnotia.CRM.SDK.Tests
{
    /// <summary>The stand-in CRM server, started in-process on a free loopback port.</summary>
    public class StandIn : IDisposable
    {
        public const string Key = "test-key";
        /// <summary>
        /// Created once per class by xUnit; Start returns only after the server is listening, so
        /// Url can be used at once.
        /// </summary>
        public readonly WebApplication App = CrmServer.Start(new[] { "--urls", "http://127.0.0.1:0", "--apikey", Key });
        /// <summary>
        /// After start, App.Urls holds the address actually bound, with the real port in place of 0
        /// and no trailing slash. The slash is added because route paths are appended directly to
        /// the URL, as EmailApiClient does.
        /// </summary>
        public string Url => App.Urls.First() + "/";
        /// <summary>
        /// Blocks until the server has stopped when xUnit disposes the fixture after the class's
        /// last test.
        /// </summary>
        public void Dispose() => App.StopAsync().Wait();
    }

    // One class, so that the tests that set the static CRMClient never run in parallel.
    public class CrmApiTests : IClassFixture<StandIn>
    {
        readonly string url;
        /// <summary>
        /// xUnit builds this class anew for each test, so each test gets its own client, with the
        /// key passed in directly rather than read from CRMClient.
        /// </summary>
        readonly JalnotiaCRMApiClient crm;

        public CrmApiTests(StandIn standIn)
        {
            url = standIn.Url;
            crm = new JalnotiaCRMApiClient(url, StandIn.Key);
        }

        /// <summary>
        /// Sets process-wide static values. Every call writes the same URL and key, so it does not
        /// matter which test runs first.
        /// </summary>
        void UseCRMClient()
        {
            CRMClient.Url = url;
            CRMClient.ApiKey = StandIn.Key;
        }

        Task<System.Collections.Generic.List<Message>> MessagesTo(string number) =>
            crm.WhatsappClient.GetMessagesSince(new GetMessagesSinceModel { ContactID = number, InstanceID = 1, Since = DateTime.Now.AddMinutes(-1) });

        [Fact]
        public async Task SendsATextAndReadsItBack()
        {
            var sent = await crm.WhatsappClient.SendMessage(new SendWhatsappMessage { To = "27820000001", Message = "Hello", InstanceID = 1 });

            Assert.Equal(("27820000001", "sent"), (sent.ToID, sent.MessageStatus));
            var message = Assert.Single(await MessagesTo("27820000001"));
            Assert.Equal((sent.MessageID, "Hello", true), (message.MessageID, message.Content, message.FromMe));
        }

        [Fact]
        public async Task SendsMedia()
        {
            var console = new System.IO.StringWriter();
            var stdout = Console.Out;
            Console.SetOut(console);
            var sent = await crm.WhatsappClient.SendMedia(new SendWhatsappMediaMessage
            {
                To = "27820000002", Message = "Invoice", InstanceID = 1, AttachmentName = "invoice.txt", AttachmentMimetype = "text/plain", AttachmentBase64 = "SW52b2ljZSAx"
            });
            Console.SetOut(stdout);

            Assert.True(sent.Success);
            Assert.DoesNotContain("SW52b2ljZSAx", console.ToString());
            var message = Assert.Single(await MessagesTo("27820000002"));
            Assert.Equal((sent.MessageID, "text/plain", "SW52b2ljZSAx"), (message.MessageID, message.Media.MimeType, message.Media.Data));
        }

        [Fact]
        public async Task ListsTemplatesAndSendsOneWithParameters()
        {
            var templates = await crm.WhatsappClient.GetTemplates(1);
            var parameters = await crm.WhatsappClient.GetTemplateParameters(1, "welcome");
            var sent = await crm.WhatsappClient.SendTemplate(new SendWhatsappTemplateModel
            {
                To = "27820000003", Template = "welcome", InstanceID = 1, Parameters = new WhatsappParameters { Paramaters = new[] { "Ann", "Jalnotia" } }
            });

            Assert.Equal(new[] { "welcome", "order_ready" }, templates.Select(t => t.Name));
            Assert.Equal(new[] { "1", "2" }, parameters.ParamaterNames);
            Assert.Equal("Hello {{1}}, welcome to {{2}}!", parameters.TemplateBody);
            // Placeholder {{n}} takes the n-th value: {{1}} becomes Ann and {{2}} becomes
            // Jalnotia. A number with no matching value would stay as written.
            Assert.Equal("Hello Ann, welcome to Jalnotia!", sent.FormattedMessage);
        }

        [Fact]
        public async Task SendsListButtonAndFlowMessages()
        {
            var list = await crm.WhatsappClient.SendListMessage(new SendWhatsappListMessage
            {
                To = "27820000004", Message = "Pick one",
                List = new InteractiveList { Button = "Menu", Options = new[] { new InteractiveListSection { Title = "Fruit", Options = new[] { new InteractiveListOption { ID = "1", Text = "Apple" } } } } }
            });
            var buttons = await crm.WhatsappClient.SendButtonMessage(new SendWhatsappButtonMessage
            {
                To = "27820000004", Message = "Yes or no?", Buttons = new InteractiveButtons { Button1 = new InteractiveButton { ID = "y", Text = "Yes" } }
            });
            var flow = await crm.WhatsappClient.SendFlowMessage(new SendWhatsappFlowMessage
            {
                To = "27820000004", Message = "Sign up", Flow = new InteractiveFlow { FlowID = "42", Screen = "START", Button = "Open" }
            });

            Assert.All(new[] { list, buttons, flow }, sent => Assert.True(sent.Success));
            var messages = await MessagesTo("27820000004");
            Assert.Equal(new[] { list.MessageID, buttons.MessageID, flow.MessageID }, messages.Select(m => m.MessageID));
            Assert.Equal(new[] { "list", "button", "flow" }, messages.Select(m => m.Type));
        }

        [Fact]
        public async Task DefinesAndStartsAnAutomation()
        {
            var automation = await crm.WhatsappClient.DefineAutomation(1);
            var started = await crm.WhatsappClient.StartAutomation(new StartAutomationModel
            {
                To = "27820000005", AutomationID = 1, InstanceID = 1, Parameters = new[] { "Bob", "the club" }
            });

            // The JsonResult's Value, the seeded Automation, arrives as a JObject, so its template
            // name is read by key.
            Assert.Equal("welcome", ((JObject)automation.Value)["Template"]);
            Assert.NotNull(started.AutomationID);
            // The same welcome body as above, with {{1}} filled by Bob and {{2}} by the club.
            Assert.Equal("Hello Bob, welcome to the club!", started.FormattedMessage);
        }

        [Fact]
        public async Task ReadsMessageAndInstanceStatuses()
        {
            UseCRMClient();
            // This client is built without arguments, so UseCRMClient has to run before it.
            var whatsapp = new WhatsappApiV3.WhatsappApiClient();
            var sent = await crm.WhatsappClient.SendMessage(new SendWhatsappMessage { To = "27820000006", Message = "Status?" });

            var status = await crm.WhatsappClient.GetMessageStatus(new MessageStatusModel { MessageID = Guid.Parse(sent.MessageID), InstanceID = 1 });
            var seeded = await whatsapp.GetStatus(new GetWhatsappStatusModel { InstanceID = 1 });
            var unknown = await whatsapp.GetStatus(new GetWhatsappStatusModel { InstanceID = 99 });

            Assert.Equal("sent", status.Status);
            Assert.Equal((true, "CONNECTED"), (seeded.Success, seeded.State));
            Assert.False(unknown.Success);
            Assert.NotNull(unknown.Error);
        }

        [Fact]
        public async Task ArchivesChatsAndChecksContacts()
        {
            await crm.WhatsappClient.SendMessage(new SendWhatsappMessage { To = "27820000007", Message = "Bye" });

            // Archiving succeeds only for a chat with a recorded message, which the send above
            // provides. The second number has no messages, so it gives false.
            Assert.True(await crm.WhatsappClient.ArchiveChat(new ArchiveChat { ChatId = "27820000007", InstanceID = 1 }));
            Assert.False(await crm.WhatsappClient.ArchiveChat(new ArchiveChat { ChatId = "27829999999", InstanceID = 1 }));
            var number = await crm.WhatsappClient.AllowedToSend(new AllowedToSendModel { ContactID = "+27820000007", InstanceID = 1 });
            var notNumber = await crm.WhatsappClient.AllowedToSend(new AllowedToSendModel { ContactID = "call me", InstanceID = 1 });
            Assert.Equal((true, "+27820000007"), (number.IsSuccess, number.ChatID));
            Assert.False(notNumber.IsSuccess);
            Assert.NotEqual(0, notNumber.ErrorCode);
        }

        [Fact]
        public async Task CreatesApprovesAndDeletesNewsletters()
        {
            // Each new ID is the highest existing ID plus one, starting at 1 when there are none,
            // so these two get consecutive IDs.
            var sentOne = await crm.WhatsappClient.CreateNewsletter(new CreateNewsletterModel { newsletter = new NewsletterModel { Name = "December" } });
            var unsentOne = await crm.WhatsappClient.CreateNewsletter(new CreateNewsletterModel { newsletter = new NewsletterModel { Name = "Next year", ScheduledDate = DateTime.Now.AddYears(1) } });

            // ShowActive true lists only newsletters with no SentDate, so the new one appears
            // before approval.
            Assert.Contains(sentOne.ID, (await crm.WhatsappClient.GetNewsletters(new GetNewslettersModel { ShowActive = true })).Select(n => n.ID));
            // Approval sets Total to the number of e-mails, 2 here. With no ScheduledDate the
            // newsletter is marked sent at once, with Sent equal to Total.
            Assert.True(await crm.WhatsappClient.ApproveNewsletter(new ApproveNewsletterModel { NewsletterId = sentOne.ID, Emails = new() { "a@example.com", "b@example.com" } }));
            var all = await crm.WhatsappClient.GetNewsletters(new GetNewslettersModel { ShowActive = false });
            var sent = all.Single(n => n.ID == sentOne.ID);
            Assert.Equal((true, 2, 2), (sent.Approved, sent.Total, sent.Sent));
            Assert.DoesNotContain(sentOne.ID, (await crm.WhatsappClient.GetNewsletters(new GetNewslettersModel { ShowActive = true })).Select(n => n.ID));
            // Only unsent newsletters can be deleted. The first was sent on approval, while the
            // second is scheduled a year ahead and was never approved.
            Assert.False(await crm.WhatsappClient.DeleteNewsletter(new DeleteNewsletterModel { NewsletterId = sentOne.ID }));
            Assert.True(await crm.WhatsappClient.DeleteNewsletter(new DeleteNewsletterModel { NewsletterId = unsentOne.ID }));
        }

        [Fact]
        public async Task CreatesAnSmsTemplateAndSendsSms()
        {
            UseCRMClient();
            // Built without arguments, hence UseCRMClient first.
            var sms = new JalnotiaCRMApiClient().SMSClient;
            var recipients = new System.Collections.Generic.List<SendSMSInformation> { new SendSMSInformation { number = "27820000009" } };

            var template = await sms.CreateSMSTemplate(new SMSTemplateModel { Name = "reminder", Message = "Your appointment is tomorrow." });

            Assert.NotNull(template.ID);
            Assert.Equal("Your appointment is tomorrow.", template.Message);
            // The template ID is looked up among created templates. Both sends print one Console
            // line per recipient and return true.
            Assert.True(await sms.SendSmsTemplate(new SendSmsTemplateModel { smsTemplateId = template.ID.Value, clients = recipients }));
            Assert.True(await sms.SendSms(new SendSmsModel { message = "See you soon", clients = recipients }));
        }

        [Fact]
        public async Task OlderClientManagesGroupsAndMediaUrls()
        {
            UseCRMClient();
            var whatsapp = new Old.WhatsappApiClient();

            var group = await whatsapp.CreateGroup(new Old.CreateGroupModel { Name = "Team", Ids = new[] { "27820000010" }, InstanceID = 1 });
            var member = new Old.GroupParticipantAction { ID = group, Number = "27820000011", InstanceID = 1 };
            // These calls must stay in this order. Adding enters the number as a non-admin,
            // promote and demote each succeed only when the admin flag actually changes, and
            // remove succeeds only while the number is still a member.
            Assert.True(await whatsapp.AddParticipant(member));
            Assert.True(await whatsapp.PromoteParticipant(member));
            Assert.True(await whatsapp.DemoteParticipant(member));
            Assert.True(await whatsapp.RemoveParticipant(member));

            var sent = await whatsapp.SendMedia(new Old.SendWhatsappMediaMessageModel
            {
                to = "27820000010", message = "Photo", attachmentName = "photo.png", attachmentMimetype = "image/png", attachmentBase64 = Convert.ToBase64String(new byte[] { 137, 80, 78, 71 })
            });
            var mediaUrl = await whatsapp.GetMediaUrl(sent.MessageID);
            using var http = new HttpClient();
            // The media route also checks the ApiKey header, so a request without it would get
            // 401.
            http.DefaultRequestHeaders.Add("ApiKey", StandIn.Key);
            var media = await http.GetAsync(mediaUrl.Data);

            Assert.True(mediaUrl.Success);
            Assert.Equal("image/png", media.Content.Headers.ContentType.MediaType);
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, await media.Content.ReadAsByteArrayAsync());
        }

        [Fact]
        public void ReadsCallbackBodies()
        {
            // Parses callback JSON directly, with no server. The lowercase template key is
            // expected to fill Template, which Newtonsoft's default case-insensitive name matching
            // allows.
            var message = JsonConvert.DeserializeObject<Callback.MessageModel>(
                "{\"ID\":\"6f1c1d2e-0000-4000-8000-000000000001\",\"InstanceID\":1,\"FromID\":\"27820000012\",\"Content\":\"Hi there\",\"MessageType\":\"chat\",\"template\":\"welcome\"}");
            var step = JsonConvert.DeserializeObject<Callback.AutomationStepModel>(
                "{\"AutomationID\":\"6f1c1d2e-0000-4000-8000-000000000002\",\"Action\":\"reply\",\"Body\":{\"Text\":\"Yes\"}}");

            Assert.Equal(("27820000012", "Hi there", "welcome"), (message.FromID, message.Content, message.Template));
            Assert.Equal(("reply", "Yes"), (step.Action, (string)step.Body["Text"]));
            Assert.Equal(Guid.Parse("6f1c1d2e-0000-4000-8000-000000000002"), step.AutomationID);
        }

        [Fact]
        public async Task RefusalsArriveAsConnectionExceptions()
        {
            var badRequest = await Assert.ThrowsAsync<ConnectionException>(() =>
                crm.WhatsappClient.SendMessage(new SendWhatsappMessage { To = "", Message = "Nobody" }));
            // A wrong key gets a bare 401 with no body, so the expected message holds only the
            // status reason.
            var wrongKey = await Assert.ThrowsAsync<ConnectionException>(() =>
                new JalnotiaCRMApiClient(url, "wrong-key").WhatsappClient.SendMessage(new SendWhatsappMessage { To = "27820000013", Message = "Hi" }));

            Assert.Equal("To is empty", badRequest.Message);
            Assert.Equal("Communication Error Occured Unauthorized", wrongKey.Message);
        }
    }
}
