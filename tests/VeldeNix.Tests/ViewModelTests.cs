/*
 * xUnit tests pinning the view-model behaviour that sending relies on. The request model is driven
 * through submit, reschedule, exception and completion, and a HashSet records every
 * PropertyChanged name it raises. Other tests check how an STM fault builds its user notification
 * and event code, that AvailableAfter is set only by the unavailable exception, and that a loaded
 * response survives a ToFile and XmlSerializer round trip.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Abr.SecurityTokenManager.Exceptions;
using Sbr.Core.Services.Model;
using Sbr.Core.Services.Requester;
using Xunit;

namespace VeldeNix.Tests
{
    /// <summary>
    /// The view-model rules that sending rests on.
    /// </summary>
    public class ViewModelTests
    {
        /// <summary>
        /// Each call gives a new BusinessDocument over a bare one-element XML root stamped with the
        /// current UTC time, so tests never share an instance.
        /// </summary>
        private static BusinessDocument Document()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<report/>");
            return new BusinessDocument(doc.DocumentElement, DateTime.UtcNow);
        }

        [Fact]
        public void RequestStateFollowsSubmitRescheduleExceptionAndCompletion()
        {
            var model = new SBRRequestResponseModel(new Request("ps.0003.lodge.request", "ATO", Document()));
            // Being a set, repeated notifications count once; Superset then only requires that all
            // four expected names were raised, in any order and alongside others.
            var changed = new HashSet<string>();
            model.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            Assert.False(model.HasBeenSent);
            Assert.True(model.HasNoExceptions);

            model.RequestSubmitted();
            Assert.Superset(new HashSet<string> { "Details", "Status", "IsResponseOutstanding", "IsNotResponseOutstanding" }, changed);
            Assert.Equal(1, model.TimesSent);
            Assert.True(model.IsResponseOutstanding);
            Assert.Equal("Outstanding", model.Details);
            Assert.Equal("Processing", model.Status);
            Assert.False(model.IsQueued);

            // A reschedule time five minutes ahead is what the test expects to set IsQueued and
            // switch Details to a "Retry at: " message.
            model.TimeRescheduled = DateTime.UtcNow.AddMinutes(5);
            Assert.True(model.IsQueued);
            Assert.StartsWith("Retry at: ", model.Details);
            Assert.Contains("TimeRescheduled", changed);

            // With a live exception the fault view is expected to be the same object and the
            // details tab to move to index 3.
            model.Exception = new SBRExceptionModel(new InvalidOperationException("down"));
            Assert.True(model.HasException);
            Assert.True(model.HasFaultException);
            Assert.Same(model.Exception, model.FaultException);
            Assert.Equal(3, model.ResponseDetailsSelectedTabIndex);

            // Clearing the exception is expected to leave HasException true but drop the fault, so
            // the tab falls back to index 2.
            model.Exception = null;
            Assert.True(model.HasException);
            Assert.False(model.HasFaultException);
            Assert.Equal(2, model.ResponseDetailsSelectedTabIndex);

            // The response is assigned before RequestCompleted so that completion can expose its
            // single business document and return the tab to index 0.
            model.Response = new SBRResponseModel { BusinessDocuments = new Collection<BusinessDocument> { Document() } };
            model.RequestCompleted();
            Assert.True(model.HasNoExceptions);
            Assert.Equal(0, model.ResponseDetailsSelectedTabIndex);
            Assert.Single(model.BusinessDocuments);
            Assert.False(model.IsResponseOutstanding);
            Assert.Equal(string.Empty, model.Details);
        }

        [Fact]
        public void StmUserNotificationJoinsTextAndAdvice()
        {
            // With no text set, the notification is just the advice; setting text joins it to the
            // advice with one space, and the event code is "STM." plus the first argument.
            var advised = new AbrStmFaultExceptionViewModel(new STMFaultException("Expired", "reason", "Renew it."));
            Assert.Equal("Renew it.", advised.UserNotification);
            advised.UserNotification = "Not sent.";
            Assert.Equal("Not sent. Renew it.", advised.UserNotification);
            Assert.Equal("STM.Expired", advised.EventCode);

            // Empty advice is expected to give a null notification rather than an empty string.
            var unadvised = new AbrStmFaultExceptionViewModel(new STMFaultException("Expired", "reason", string.Empty));
            Assert.Null(unadvised.UserNotification);
        }

        [Fact]
        public void AvailableAfterOnlyForUnavailableException()
        {
            DateTime after = DateTime.UtcNow.AddHours(1);

            Assert.Null(new SBRCoreExceptionModel(new SBRCoreException("Sender", "refused", "Bad")).AvailableAfter);
            Assert.Equal(after, new SBRCoreExceptionModel(new SBRUnavailableException("later", after)).AvailableAfter);
        }

        [Fact]
        public void ResponseToFileWritesWhatWasLoaded()
        {
            var answer = new SBRResponseModel
            {
                MessageType = "ps.0003.lodge.response",
                Sender = "ATO",
                MaximumSeverityCode = MessageEventItemSeverityCodeType.Error,
                LodgementReceipt = new LodgementReceiptType { LodgementReceiptIdentifier = "R1" }
            };
            // Load copies the answer into a fresh model, so the file shows what Load kept, not the
            // original object.
            var saved = new SBRResponseModel();
            saved.Load(answer);
            string path = Path.GetTempFileName();

            saved.ToFile(path);

            SBRResponseModel read;
            // Reading the file back with a plain XmlSerializer checks that ToFile writes XML this
            // type can deserialize, down to the nested receipt identifier.
            using (var stream = File.OpenRead(path))
                read = (SBRResponseModel) new XmlSerializer(typeof(SBRResponseModel)).Deserialize(stream);
            Assert.Equal("ps.0003.lodge.response", read.MessageType);
            Assert.Equal("ATO", read.Sender);
            Assert.Equal(MessageEventItemSeverityCodeType.Error, read.MaximumSeverityCode);
            Assert.Equal("R1", read.LodgementReceipt.LodgementReceiptIdentifier);
        }
    }
}
