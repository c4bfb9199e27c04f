using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Jalnotia.CRM.SDK.WhatsappApiV3.Models
{
    // WARNING! Generated code, do not edit
    #region SendResultModel
    public class SendResultModel {
   
public Boolean Success { get; set;}

public String ToID { get; set;}

public String MessageID { get; set;}

public String MessageStatus { get; set;}

public String MessageUrl { get; set;}

public String Error { get; set;}

public String Data { get; set;}

}
    #endregion

    #region SendWhatsappMessage
    public class SendWhatsappMessage {
   
public String To { get; set;}

public String Message { get; set;}

public DateTime ScheduledDate { get; set;}

public Int32 InstanceID { get; set;}

public Object Reference { get; set;}

public Guid? AutomationID { get; set;}

}
    #endregion

    #region SendWhatsappMediaMessage
    public class SendWhatsappMediaMessage {
   
public String AttachmentBase64 { get; set;}

public String AttachmentMimetype { get; set;}

public String AttachmentName { get; set;}

public Guid? AutomationID { get; set;}

public String To { get; set;}

public String Message { get; set;}

public DateTime ScheduledDate { get; set;}

public Int32 InstanceID { get; set;}

public Object Reference { get; set;}

}
    #endregion

    #region SendTemplateResultModel
    public class SendTemplateResultModel {
   
public String FormattedMessage { get; set;}

public Guid? AutomationID { get; set;}

public Boolean Success { get; set;}

public String ToID { get; set;}

public String MessageID { get; set;}

public String MessageStatus { get; set;}

public String MessageUrl { get; set;}

public String Error { get; set;}

public String Data { get; set;}

}
    #endregion

    #region SendWhatsappTemplateModel
    public class SendWhatsappTemplateModel {
   
public String To { get; set;}

public String Template { get; set;}

public Int32 InstanceID { get; set;}

public WhatsappParameters Parameters { get; set;}

}
    #endregion

    #region SendWhatsappListMessage
    public class SendWhatsappListMessage {
   
public String Footer { get; set;}

public InteractiveList List { get; set;}

public String To { get; set;}

public String Message { get; set;}

public DateTime ScheduledDate { get; set;}

public Int32 InstanceID { get; set;}

public Object Reference { get; set;}

}
    #endregion

    #region JsonResult
    public class JsonResult {
        /// <summary>
        /// Gets or sets the content type.
        /// </summary>
   
public String ContentType { get; set;}

public Object SerializerSettings { get; set;}

public Int32? StatusCode { get; set;}

public Object Value { get; set;}

}
    #endregion

    #region WhatsappParameters
    public class WhatsappParameters {
   
public String[] Paramaters { get; set;}

public String[] ParamaterNames { get; set;}

public String[] ButtonParamaters { get; set;}

public WhatsappParameter[] HeaderParameters { get; set;}

public String TemplateBody { get; set;}

}
    #endregion

    #region WhatsAppTemplate
    public class WhatsAppTemplate {
   
public Int32 ID { get; set;}

public String Category { get; set;}

public String ParameterType { get; set;}

public String Name { get; set;}

public String Language { get; set;}

public String RAWTemplate { get; set;}

public List<WhatsappTemplateInstanceLink> WhatsappTemplateInstanceLinks { get; set;}

}
    #endregion

    #region StartAutomationModel
    public class StartAutomationModel {
   
public String To { get; set;}

public Int32 AutomationID { get; set;}

public Int32 InstanceID { get; set;}

public String[] Parameters { get; set;}

}
    #endregion

    #region SendWhatsappButtonMessage
    public class SendWhatsappButtonMessage {
   
public Header Header { get; set;}

public String Footer { get; set;}

public InteractiveButtons Buttons { get; set;}

public String To { get; set;}

public String Message { get; set;}

public DateTime ScheduledDate { get; set;}

public Int32 InstanceID { get; set;}

public Object Reference { get; set;}

}
    #endregion

    #region SendWhatsappFlowMessage
    public class SendWhatsappFlowMessage {
   
public String Footer { get; set;}

public InteractiveFlow Flow { get; set;}

public String To { get; set;}

public String Message { get; set;}

public DateTime ScheduledDate { get; set;}

public Int32 InstanceID { get; set;}

public Object Reference { get; set;}

}
    #endregion

    #region MessageStatusModel
    public class MessageStatusModel {
   
public Int32 InstanceID { get; set;}

public Guid MessageID { get; set;}

public String WhatsAppID { get; set;}

public String Status { get; set;}

public String ErrorTitle { get; set;}

}
    #endregion

    #region StateModel
    public class StateModel {
   
public Boolean Success { get; set;}

public String State { get; set;}

public String Error { get; set;}

}
    #endregion

    #region GetWhatsappStatusModel
    public class GetWhatsappStatusModel {
   
public Int32 InstanceID { get; set;}

}
    #endregion

    #region ArchiveChat
    public class ArchiveChat {
   
public String ChatId { get; set;}

public Int32 InstanceID { get; set;}

}
    #endregion

    #region Message
    public class Message {
   
public String ChatID { get; set;}

public String Type { get; set;}

public String MimeType { get; set;}

public Boolean FromMe { get; set;}

public String MessageID { get; set;}

public String AccountID { get; set;}

public String FromID { get; set;}

public String AuthorID { get; set;}

public String ToID { get; set;}

public DateTime MessageDate { get; set;}

public String Content { get; set;}

public String Title { get; set;}

public String MessageType { get; set;}

public Boolean HasMedia { get; set;}

public ChatMedia Media { get; set;}

public Int32 t { get; set;}

}
    #endregion

    #region GetMessagesSinceModel
    public class GetMessagesSinceModel {
   
public String ContactID { get; set;}

public Int32 InstanceID { get; set;}

public DateTime Since { get; set;}

}
    #endregion

    #region ContactQueryResult
    public class ContactQueryResult {
   
public Boolean IsSuccess { get; set;}

public String ChatID { get; set;}

public Int64 ErrorCode { get; set;}

public String Error { get; set;}

}
    #endregion

    #region AllowedToSendModel
    public class AllowedToSendModel {
   
public String ContactID { get; set;}

public Int32 InstanceID { get; set;}

}
    #endregion

    #region NewsletterModel
    public class NewsletterModel {
   
public Int32 ID { get; set;}

public String Name { get; set;}

public String Description { get; set;}

public Int32? EmailTemplateID { get; set;}

public DateTime? ScheduledDate { get; set;}

public DateTime? SentDate { get; set;}

public String EmailSubject { get; set;}

public Boolean Approved { get; set;}

public Int32? Total { get; set;}

public Int32? Sent { get; set;}

public Int32? ReadEmails { get; set;}

}
    #endregion

    #region GetNewslettersModel
    public class GetNewslettersModel {
   
public Boolean ShowActive { get; set;}

}
    #endregion

    #region CreateNewsletterModel
    public class CreateNewsletterModel {
   
public NewsletterModel newsletter { get; set;}

}
    #endregion

    #region ApproveNewsletterModel
    public class ApproveNewsletterModel {
   
public Int32 NewsletterId { get; set;}

public List<String> Emails { get; set;}

}
    #endregion

    #region DeleteNewsletterModel
    public class DeleteNewsletterModel {
   
public Int32 NewsletterId { get; set;}

}
    #endregion

    #region WhatsappParameter
    public class WhatsappParameter {

        public WhatsappParameter() { }

public String Data { get; set;}

public String Type { get; set;}

}
    #endregion

    #region InteractiveListOption
    public class InteractiveListOption {
   
public String Description { get; set;}

public String ID { get; set;}

public String Text { get; set;}

}
    #endregion

    #region InteractiveListSection
    public class InteractiveListSection {
   
public String Title { get; set;}

public InteractiveListOption[] Options { get; set;}

}
    #endregion

    #region InteractiveList
    public class InteractiveList {
   
public String Button { get; set;}

public InteractiveListSection[] Options { get; set;}

}
    #endregion

    #region WhatsappTemplateInstanceLink
    public class WhatsappTemplateInstanceLink {
   
public Int32 ID { get; set;}

public Int32 WhatsappTemplateID { get; set;}

public Int32 WhatsappInstanceID { get; set;}

public String Category { get; set;}

public String Status { get; set;}

public String FbID { get; set;}

public String RAW { get; set;}

public DateTime LastModified { get; set;}

}
    #endregion

    #region DocumentData
    public class DocumentData {
   
public String Data { get; set;}

public String MimeType { get; set;}

public String Name { get; set;}

}
    #endregion

    #region Header
    public class Header {
   
public DocumentData Document { get; set;}

}
    #endregion

    #region InteractiveButton
    public class InteractiveButton {
   
public String ID { get; set;}

public String Text { get; set;}

}
    #endregion

    #region InteractiveButtons
    public class InteractiveButtons {
   
public InteractiveButton Button1 { get; set;}

public InteractiveButton Button2 { get; set;}

public InteractiveButton Button3 { get; set;}

}
    #endregion

    #region InteractiveFlow
    public class InteractiveFlow {
   
public String FlowID { get; set;}

public String Screen { get; set;}

public String Button { get; set;}

public String Data { get; set;}

public String Type { get; set;}

}
    #endregion

    #region ChatMedia
    public class ChatMedia {
   
public String MimeType { get; set;}

public String Data { get; set;}

}
    #endregion

}
