#region namespaces

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using Sbr.Core.Services.Model;
using Sbr.Core.Services.Requester;

#endregion namespaces

namespace VeldeNix
{
    /// <summary>
    /// View Model for an SBR Request and Response message.
    /// </summary>
    public class SBRRequestResponseModel : SBRModelBase
    {
        #region -P-r-i-v-a-t-e--F-i-e-l-d-s-

        /// <summary>
        /// Main tab index definition.
        /// </summary>
        private enum ResponseDetailsTab
        {
            /// <summary>
            /// These values are tab indexes written to ResponseDetailsSelectedTabIndex. They must
            /// match the order of the tabs in the view.
            /// </summary>
            Message = 0,
            BusinessDocuments = 1,
            Exception = 2,
            FaultException = 3
        };

        /// <summary>
        /// The governing Request object.
        /// </summary>
        private IRequest _request;

        /// <summary>
        /// The governing Response object.
        /// </summary>
        private IResponse _response;

        /// <summary>
        /// The governing Exception model.
        /// </summary>
        private ISBRExceptionModel _exceptionVM;

        /// <summary>
        /// Time the request was submitted.
        /// </summary>
        private DateTime _timeSubmitted;

        /// <summary>
        /// Time the request completed.
        /// </summary>
        private DateTime _timeCompleted;

        /// <summary>
        /// Time the request is scheduled for.
        /// </summary>
        private DateTime _timeRescheduled;

        /// <summary>
        /// Indicates whether the response is outstanding.
        /// </summary>
        private bool _isResponseOutstanding;

        /// <summary>
        /// Indicates whether the request is selected.
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// Indicates whether the request is queued.
        /// </summary>
        private bool _isQueued;

        /// <summary>
        /// Indicates the status of the request.
        /// </summary>
        private string _status = string.Empty;

        /// <summary>
        /// Indicates the details of the request.
        /// </summary>
        private string _details = string.Empty;

        #endregion

        /// <summary>
        /// View Model for an SBR request.
        /// </summary>
        /// <param name="request"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public SBRRequestResponseModel(IRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            this.Request = request;

            // Start state: not sent, no exceptions, empty Details and zero sends.
            this.HasBeenSent = false;
            this.HasException = this.HasFaultException = false;
            Details = string.Empty;
            this.TimesSent = 0;
        }

        /// <summary>
        /// Returns the display name of this element.
        /// </summary>
        /// <value></value>
        public override string DisplayName
        {
            get { return this.Title; }
        }

        /// <summary>
        /// Returns the associated Request element.
        /// </summary>
        public IRequest Request
        {
            get { return _request; }
            set
            {
                if (_request == value)
                    return;

                _request = value;
                this.OnPropertyChanged("Request");
            }
        }

        /// <summary>
        /// Exposes the governing Response's properties.
        /// </summary>
        public IResponse Response
        {
            get { return _response; }
            set
            {
                if (_response == value)
                    return;

                // A null response is not supported, because the loop below reads its
                // BusinessDocuments.
                _response = value;

                // BusinessDocuments is rebuilt from each new response. Earlier document models are
                // dropped.
                var docs = new List<SBRBusinessDocumentModel>();
                foreach (var doc in _response.BusinessDocuments)
                {
                    var viewModel = new SBRBusinessDocumentModel(doc);
                    docs.Add(viewModel);
                }

                this.BusinessDocuments = new ReadOnlyCollection<SBRBusinessDocumentModel>(docs);
                // A response clears both exception flags but leaves Exception and FaultException
                // as they were.
                this.HasException = false;
                this.HasFaultException = false;

                // Shows the message tab for a normal response.
                this.ResponseDetailsSelectedTabIndex = (int) ResponseDetailsTab.Message;
                this.OnPropertyChanged("Response");
            }
        }

        /// <summary>
        /// Exposes the exception ViewModel.
        /// </summary>
        public ISBRExceptionModel Exception
        {
            get { return _exceptionVM; }
            set
            {
                if (_exceptionVM == value)
                    return;

                _exceptionVM = value;
                this.HasException = true;

                if (_exceptionVM != null)
                {
                    // FaultException is set only here, and always to the same model as Exception.
                    this.FaultException = _exceptionVM;
                    this.HasFaultException = true;

                    this.ResponseDetailsSelectedTabIndex = (int) ResponseDetailsTab.FaultException;
                }
                else
                {
                    this.HasFaultException = false;
                    this.ResponseDetailsSelectedTabIndex = (int) ResponseDetailsTab.Exception;
                }

                this.OnPropertyChanged("Exception");
            }
        }

        /// <summary>
        /// Highlights the presence of a fault exception.
        /// </summary>
        public ISBRExceptionModel FaultException { get; private set; }

        /// <summary>
        /// Exposes the first business document available.
        /// </summary>
        public SBRBusinessDocumentModel SBRBusinessDocument { get; set; }

        /// <summary>
        /// Exposes all of the reponse's contained business documents.
        /// </summary>
        public ReadOnlyCollection<SBRBusinessDocumentModel> BusinessDocuments { get; private set; }

        /// <summary>
        /// Indicates whether the request is selected in the UI.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value == _isSelected)
                    return;

                _isSelected = value;
                this.OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Returns the time the request completed.
        /// </summary>
        public DateTime TimeCompleted
        {
            get { return _timeCompleted; }
            private set
            {
                if (_timeCompleted == value)
                    return;

                _timeCompleted = value;
                this.OnPropertyChanged("TimeCompleted");
            }
        }

        /// <summary>
        /// Returns the time the request was submitted.
        /// </summary>
        public DateTime TimeSubmitted
        {
            get { return _timeSubmitted; }
            private set
            {
                if (_timeSubmitted == value)
                    return;

                _timeSubmitted = value;
                this.OnPropertyChanged("TimeSubmitted");
            }
        }

        /// <summary>
        /// Indicates whether the response is outstanding.
        /// </summary>
        public bool IsResponseOutstanding
        {
            get { return _isResponseOutstanding; }
            private set
            {
                if (_isResponseOutstanding == value)
                    return;

                _isResponseOutstanding = value;
                this.OnPropertyChanged("IsResponseOutstanding");
                this.OnPropertyChanged("IsNotResponseOutstanding");
            }
        }

        /// <summary>
        /// Inverse value of the IsResponseOutstanding value.
        /// </summary>
        public bool IsNotResponseOutstanding
        {
            get { return !IsResponseOutstanding; }
        }

        /// <summary>
        /// Indicates whether the request is queued.
        /// </summary>
        public bool IsQueued
        {
            get { return _isQueued; }
            private set
            {
                if (_isQueued == value)
                    return;

                _isQueued = value;
                this.OnPropertyChanged("IsQueued");
            }
        }

        /// <summary>
        /// Indicates whether the request has been sent.
        /// </summary>
        public bool HasBeenSent { get; private set; }

        /// <summary>
        /// The timer that controls resend interval..
        /// </summary>
        public Timer ResendTimer { get; set; }

        /// <summary>
        /// Indicates when the request is to be resent.
        /// </summary>
        public DateTime TimeRescheduled
        {
            get { return _timeRescheduled; }
            set
            {
                // Setting the same time again returns early, so the request is not re-queued and
                // Details is not rewritten.
                if (_timeRescheduled == value)
                    return;

                _timeRescheduled = value;
                // Any new retry time marks the request as queued. RequestSubmitted clears it.
                this.IsQueued = true;

                // ToLocalTime treats an Unspecified time as UTC. The format uses a 12-hour clock,
                // so 14:05:09 shows as 02:05:09 with the culture's PM designator, and "/" becomes
                // the culture's date separator.
                this.Details =
                    "Retry at: " + this.TimeRescheduled.ToLocalTime().ToString("dd/MM/yyyy hh:mm:ss tt",
                                                                               CultureInfo.CurrentCulture);
                this.OnPropertyChanged("TimeRescheduled");
            }
        }

        /// <summary>
        /// Indicates the number of times the request has been sent.
        /// </summary>
        public int TimesSent { get; set; }

        /// <summary>
        /// Indicates whether the response has an exception.
        /// </summary>
        public bool HasException { get; private set; }

        /// <summary>
        /// Indicates whether the response has a fault exception.
        /// </summary>
        public bool HasFaultException { get; private set; }

        /// <summary>
        /// Indicates whether the response does not have an exception
        ///  or a fault exception.
        /// </summary>
        public bool HasNoExceptions
        {
            get { return !this.HasException && !this.HasFaultException; }
        }

        /// <summary>
        /// Indicates which response detail tab is selected.
        /// </summary>
        public int ResponseDetailsSelectedTabIndex { get; set; }

        /// <summary>
        /// Indicates the status of the request.
        /// </summary>
        public string Status
        {
            get { return _status; }
            set
            {
                if (_status == value)
                    return;

                _status = value;
                this.OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// Returns the maximum severity code of the response, or
        /// an 'unavailable' string.
        /// </summary>
        public string MaximumSeverityCode
        {
            get
            {
                try
                {
                    // The catch also covers a null Response, which returns the placeholder text.
                    return Response.MaximumSeverityCode.ToString();
                }
                catch (Exception)
                {
                    return "** No Maximum Severity Code available **";
                }
            }
        }

        /// <summary>
        /// Title of the message to be shown in the UI.
        /// </summary>
        public string Title
        {
            get
            {
                if (this.Request == null)
                    return "Unknown";

                // E.g. message type "M" from agency "A" gives "M (A)".
                return this.Request.MessageType + " (" + this.Request.AgencyIdentifier + ")";
            }
        }

        /// <summary>
        /// Indicates the details of the request.
        /// </summary>
        public string Details
        {
            get { return _details; }
            set
            {
                if (value == _details)
                    return;

                _details = value;
                this.OnPropertyChanged("Details");
            }
        }

        /// <summary>
        /// Custom ToString implementation.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Call by the UI when a request has been sent.
        /// </summary>
        public void RequestSubmitted()
        {
            // TimesSent counts every submission, resends included.
            this.TimesSent += 1;

            // Times are kept in UTC. Only the retry text in Details is converted to local time.
            this.TimeSubmitted = DateTime.UtcNow;
            this.IsResponseOutstanding = true;
            this.Details = "Outstanding";
            // Sending takes the request off the retry queue.
            this.IsQueued = false;
            this.Status = "Processing";
            // Nothing in this class sets HasBeenSent back to false.
            this.HasBeenSent = true;
        }

        /// <summary>
        /// Called by the UI when a request has completed.        
        /// </summary>
        public void RequestCompleted()
        {
            // Status is left unchanged, so it stays "Processing" until a caller sets it.
            this.TimeCompleted = DateTime.UtcNow;
            this.Details = string.Empty;
            this.IsResponseOutstanding = false;
        }
    }
}
