// Client of the cash machine's SOAP web service (document/literal), with the operations, the
// events and the data types that TGlory and TEvenementCash use.
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace TORRIZO.BrueBox
{
    /// <summary>
    /// The binding name and namespace tie this proxy to one WSDL binding. Every operation below
    /// builds its SOAP action as Espace followed by a slash and the operation name, so for
    /// GetStatus the action header is the namespace plus "/GetStatus".
    /// </summary>
    [WebServiceBinding(Name = "BrueBoxServiceBinding", Namespace = BrueBoxService.Espace)]
    public class BrueBoxService : SoapHttpClientProtocol
    {
        /// <summary>
        /// Shared by the binding, every SOAP action and every request and response wrapper element,
        /// so it must match the service contract exactly. Because each attribute reads this one
        /// constant, changing it changes all of them at once.
        /// </summary>
        public const string Espace = "http://torrizo.local/BrueBox";

        /// <summary>
        /// Starts from the endpoint stored in the application settings, so every new instance
        /// points at the configured endpoint. Url remains a settable property of
        /// SoapHttpClientProtocol and can be changed before the first call.
        /// </summary>
        public BrueBoxService()
        {
            Url = global::TORRIZO.Properties.Settings.Default.TORRIZO_BrueBox_BrueBoxService;
        }


        /// <summary>
        /// Literal use with the Bare parameter style makes the request object itself the single
        /// body element, RegisterEventRequest. The single body element of the reply,
        /// RegisterEventResponse, is deserialized into the return type. Every operation in this
        /// class follows that pattern with its own element names.
        /// </summary>
        [SoapDocumentMethod(Espace + "/RegisterEventOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("RegisterEventResponse", Namespace = Espace)]
        public RegisterEventResponseType RegisterEventOperation([XmlElement("RegisterEventRequest", Namespace = Espace)] RegisterEventRequestType request)
        {
            // Invoke finds this method's attributes through the name string, so that string must
            // equal the C# method name. It blocks until the reply arrives and returns the out
            // values with the return value first, hence index 0. A SOAP fault comes back as a
            // SoapException, not as a response object.
            return (RegisterEventResponseType)Invoke("RegisterEventOperation", new object[] { request })[0];
        }

        /// <summary>
        /// Its request type inherits Url and Port from registration, and the reply carries only the
        /// result attribute.
        /// </summary>
        [SoapDocumentMethod(Espace + "/UnRegisterEventOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("UnRegisterEventResponse", Namespace = Espace)]
        public UnRegisterEventResponseType UnRegisterEventOperation([XmlElement("UnRegisterEventRequest", Namespace = Espace)] UnRegisterEventRequestType request)
        {
            return (UnRegisterEventResponseType)Invoke("UnRegisterEventOperation", new object[] { request })[0];
        }

        /// <summary>
        /// GetStatus is the only operation here whose action and Invoke name have no Operation
        /// suffix. Its reply, StatusResponse, carries result, Status and RequireVerifyInfos.
        /// </summary>
        [SoapDocumentMethod(Espace + "/GetStatus", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("StatusResponse", Namespace = Espace)]
        public StatusResponseType GetStatus([XmlElement("StatusRequest", Namespace = Espace)] StatusRequestType request)
        {
            return (StatusResponseType)Invoke("GetStatus", new object[] { request })[0];
        }

        /// <summary>
        /// Raised only for GetStatusAsync; the synchronous GetStatus never raises it. Handlers get
        /// the typed response through e.Result.
        /// </summary>
        public event GetStatusCompletedEventHandler GetStatusCompleted;

        /// <summary>
        /// Starts the call without blocking. InvokeAsync captures the current synchronization
        /// context, so when it is called from a Windows Forms UI thread, the anonymous callback and
        /// the event it raises run back on that thread. No user state is passed, so UserState in
        /// the event arguments is null.
        /// </summary>
        public void GetStatusAsync(StatusRequestType request)
        {
            InvokeAsync("GetStatus", new object[] { request }, delegate(object arg)
            {
                // With no subscriber, the reply and any error are dropped. With a subscriber, the
                // raw InvokeCompletedEventArgs is wrapped so the handler reads a typed Result
                // instead of an object array.
                if (GetStatusCompleted != null)
                    GetStatusCompleted(this, new GetStatusCompletedEventArgs((InvokeCompletedEventArgs)arg));
            }, null);
        }

        /// <summary>
        /// The Inventory reply holds repeated Cash and repeated CashUnits elements, both
        /// deserialized as arrays.
        /// </summary>
        [SoapDocumentMethod(Espace + "/InventoryOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("InventoryResponse", Namespace = Espace)]
        public InventoryResponseType InventoryOperation([XmlElement("InventoryRequest", Namespace = Espace)] InventoryRequestType request)
        {
            return (InventoryResponseType)Invoke("InventoryOperation", new object[] { request })[0];
        }

        public event InventoryOperationCompletedEventHandler InventoryOperationCompleted;

        /// <summary>
        /// Same non-blocking pattern as GetStatusAsync, completing through
        /// InventoryOperationCompleted with an InventoryResponseType result.
        /// </summary>
        public void InventoryOperationAsync(InventoryRequestType request)
        {
            InvokeAsync("InventoryOperation", new object[] { request }, delegate(object arg)
            {
                if (InventoryOperationCompleted != null)
                    InventoryOperationCompleted(this, new InventoryOperationCompletedEventArgs((InvokeCompletedEventArgs)arg));
            }, null);
        }

        /// <summary>
        /// LockUnit, UnLockUnit and CounterClear each send Id, SeqNo and an Option whose value is
        /// its type attribute, and each receives only result.
        /// </summary>
        [SoapDocumentMethod(Espace + "/LockUnitOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("LockUnitResponse", Namespace = Espace)]
        public LockUnitResponseType LockUnitOperation([XmlElement("LockUnitRequest", Namespace = Espace)] LockUnitRequestType request)
        {
            return (LockUnitResponseType)Invoke("LockUnitOperation", new object[] { request })[0];
        }

        [SoapDocumentMethod(Espace + "/UnLockUnitOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("UnLockUnitResponse", Namespace = Espace)]
        public UnLockUnitResponseType UnLockUnitOperation([XmlElement("UnLockUnitRequest", Namespace = Espace)] UnLockUnitRequestType request)
        {
            return (UnLockUnitResponseType)Invoke("UnLockUnitOperation", new object[] { request })[0];
        }

        [SoapDocumentMethod(Espace + "/CounterClearOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("CounterClearResponse", Namespace = Espace)]
        public CounterClearResponseType CounterClearOperation([XmlElement("CounterClearRequest", Namespace = Espace)] CounterClearRequestType request)
        {
            return (CounterClearResponseType)Invoke("CounterClearOperation", new object[] { request })[0];
        }

        /// <summary>
        /// OpenExitCover and CloseExitCover send requests with only Id and SeqNo and receive the
        /// result attribute alone.
        /// </summary>
        [SoapDocumentMethod(Espace + "/OpenExitCoverOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("OpenExitCoverResponse", Namespace = Espace)]
        public OpenExitCoverResponseType OpenExitCoverOperation([XmlElement("OpenExitCoverRequest", Namespace = Espace)] OpenExitCoverRequestType request)
        {
            return (OpenExitCoverResponseType)Invoke("OpenExitCoverOperation", new object[] { request })[0];
        }

        [SoapDocumentMethod(Espace + "/CloseExitCoverOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("CloseExitCoverResponse", Namespace = Espace)]
        public CloseExitCoverResponseType CloseExitCoverOperation([XmlElement("CloseExitCoverRequest", Namespace = Espace)] CloseExitCoverRequestType request)
        {
            return (CloseExitCoverResponseType)Invoke("CloseExitCoverOperation", new object[] { request })[0];
        }

        /// <summary>
        /// Amount travels as a string, so the caller formats it. The reply extends
        /// ResetResponseType, carrying result and Status, then Amount, ManualDeposit and repeated
        /// Cash.
        /// </summary>
        [SoapDocumentMethod(Espace + "/ChangeOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ChangeResponse", Namespace = Espace)]
        public ChangeResponseType ChangeOperation([XmlElement("ChangeRequest", Namespace = Espace)] ChangeRequestType request)
        {
            return (ChangeResponseType)Invoke("ChangeOperation", new object[] { request })[0];
        }

        public event ChangeOperationCompletedEventHandler ChangeOperationCompleted;

        /// <summary>
        /// Async variant raising ChangeOperationCompleted. As with every async call here, reading
        /// e.Result after a failed call throws.
        /// </summary>
        public void ChangeOperationAsync(ChangeRequestType request)
        {
            InvokeAsync("ChangeOperation", new object[] { request }, delegate(object arg)
            {
                if (ChangeOperationCompleted != null)
                    ChangeOperationCompleted(this, new ChangeOperationCompletedEventArgs((InvokeCompletedEventArgs)arg));
            }, null);
        }

        /// <summary>
        /// ChangeCancel sends only Id and SeqNo and gets back only result.
        /// </summary>
        [SoapDocumentMethod(Espace + "/ChangeCancelOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ChangeCancelResponse", Namespace = Espace)]
        public ChangeCancelResponseType ChangeCancelOperation([XmlElement("ChangeCancelRequest", Namespace = Espace)] ChangeCancelRequestType request)
        {
            return (ChangeCancelResponseType)Invoke("ChangeCancelOperation", new object[] { request })[0];
        }

        /// <summary>
        /// The StartCashin reply carries only result; its async variant below raises
        /// StartCashinOperationCompleted.
        /// </summary>
        [SoapDocumentMethod(Espace + "/StartCashinOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("StartCashinResponse", Namespace = Espace)]
        public StartCashinResponseType StartCashinOperation([XmlElement("StartCashinRequest", Namespace = Espace)] StartCashinRequestType request)
        {
            return (StartCashinResponseType)Invoke("StartCashinOperation", new object[] { request })[0];
        }

        public event StartCashinOperationCompletedEventHandler StartCashinOperationCompleted;

        public void StartCashinOperationAsync(StartCashinRequestType request)
        {
            InvokeAsync("StartCashinOperation", new object[] { request }, delegate(object arg)
            {
                if (StartCashinOperationCompleted != null)
                    StartCashinOperationCompleted(this, new StartCashinOperationCompletedEventArgs((InvokeCompletedEventArgs)arg));
            }, null);
        }

        /// <summary>
        /// The EndCashin reply holds a single Cash element inherited from CashoutResponseType, plus
        /// the ManualDeposit it adds on top.
        /// </summary>
        [SoapDocumentMethod(Espace + "/EndCashinOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("EndCashinResponse", Namespace = Espace)]
        public EndCashinResponseType EndCashinOperation([XmlElement("EndCashinRequest", Namespace = Espace)] EndCashinRequestType request)
        {
            return (EndCashinResponseType)Invoke("EndCashinOperation", new object[] { request })[0];
        }

        public event EndCashinOperationCompletedEventHandler EndCashinOperationCompleted;

        public void EndCashinOperationAsync(EndCashinRequestType request)
        {
            InvokeAsync("EndCashinOperation", new object[] { request }, delegate(object arg)
            {
                if (EndCashinOperationCompleted != null)
                    EndCashinOperationCompleted(this, new EndCashinOperationCompletedEventArgs((InvokeCompletedEventArgs)arg));
            }, null);
        }

        /// <summary>
        /// The CashinCancel reply carries repeated Cash elements and ManualDeposit, unlike the
        /// single Cash of EndCashin.
        /// </summary>
        [SoapDocumentMethod(Espace + "/CashinCancelOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("CashinCancelResponse", Namespace = Espace)]
        public CashinCancelResponseType CashinCancelOperation([XmlElement("CashinCancelRequest", Namespace = Espace)] CashinCancelRequestType request)
        {
            return (CashinCancelResponseType)Invoke("CashinCancelOperation", new object[] { request })[0];
        }

        public event CashinCancelOperationCompletedEventHandler CashinCancelOperationCompleted;

        public void CashinCancelOperationAsync(CashinCancelRequestType request)
        {
            InvokeAsync("CashinCancelOperation", new object[] { request }, delegate(object arg)
            {
                if (CashinCancelOperationCompleted != null)
                    CashinCancelOperationCompleted(this, new CashinCancelOperationCompletedEventArgs((InvokeCompletedEventArgs)arg));
            }, null);
        }

        /// <summary>
        /// Cashout sends one Cash element listing denominations, and the reply returns a single
        /// Cash element as well.
        /// </summary>
        [SoapDocumentMethod(Espace + "/CashoutOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("CashoutResponse", Namespace = Espace)]
        public CashoutResponseType CashoutOperation([XmlElement("CashoutRequest", Namespace = Espace)] CashoutRequestType request)
        {
            return (CashoutResponseType)Invoke("CashoutOperation", new object[] { request })[0];
        }

        public event CashoutOperationCompletedEventHandler CashoutOperationCompleted;

        public void CashoutOperationAsync(CashoutRequestType request)
        {
            InvokeAsync("CashoutOperation", new object[] { request }, delegate(object arg)
            {
                if (CashoutOperationCompleted != null)
                    CashoutOperationCompleted(this, new CashoutOperationCompletedEventArgs((InvokeCompletedEventArgs)arg));
            }, null);
        }

        /// <summary>
        /// Collect sends Option, RequireVerification, Partial and Cash; any field left null is not
        /// written to the request. The reply holds repeated Cash elements.
        /// </summary>
        [SoapDocumentMethod(Espace + "/CollectOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("CollectResponse", Namespace = Espace)]
        public CollectResponseType CollectOperation([XmlElement("CollectRequest", Namespace = Espace)] CollectRequestType request)
        {
            return (CollectResponseType)Invoke("CollectOperation", new object[] { request })[0];
        }

        public event CollectOperationCompletedEventHandler CollectOperationCompleted;

        public void CollectOperationAsync(CollectRequestType request)
        {
            InvokeAsync("CollectOperation", new object[] { request }, delegate(object arg)
            {
                if (CollectOperationCompleted != null)
                    CollectOperationCompleted(this, new CollectOperationCompletedEventArgs((InvokeCompletedEventArgs)arg));
            }, null);
        }

        /// <summary>
        /// The Reset reply carries result and Status, the same base that StatusResponseType and
        /// ChangeResponseType extend.
        /// </summary>
        [SoapDocumentMethod(Espace + "/ResetOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ResetResponse", Namespace = Espace)]
        public ResetResponseType ResetOperation([XmlElement("ResetRequest", Namespace = Espace)] ResetRequestType request)
        {
            return (ResetResponseType)Invoke("ResetOperation", new object[] { request })[0];
        }

        /// <summary>
        /// The three entrance replenishment calls differ in their replies. Start gives only result.
        /// End gives one Cash and ManualDeposit, like EndCashin. Cancel gives repeated Cash and
        /// ManualDeposit, like CashinCancel.
        /// </summary>
        [SoapDocumentMethod(Espace + "/StartReplenishmentFromEntranceOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("StartReplenishmentFromEntranceResponse", Namespace = Espace)]
        public StartReplenishmentFromEntranceResponseType StartReplenishmentFromEntranceOperation([XmlElement("StartReplenishmentFromEntranceRequest", Namespace = Espace)] StartReplenishmentFromEntranceRequestType request)
        {
            return (StartReplenishmentFromEntranceResponseType)Invoke("StartReplenishmentFromEntranceOperation", new object[] { request })[0];
        }

        [SoapDocumentMethod(Espace + "/EndReplenishmentFromEntranceOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("EndReplenishmentFromEntranceResponse", Namespace = Espace)]
        public EndReplenishmentFromEntranceResponseType EndReplenishmentFromEntranceOperation([XmlElement("EndReplenishmentFromEntranceRequest", Namespace = Espace)] EndReplenishmentFromEntranceRequestType request)
        {
            return (EndReplenishmentFromEntranceResponseType)Invoke("EndReplenishmentFromEntranceOperation", new object[] { request })[0];
        }

        [SoapDocumentMethod(Espace + "/ReplenishmentFromEntranceCancelOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ReplenishmentFromEntranceCancelResponse", Namespace = Espace)]
        public ReplenishmentFromEntranceCancelResponseType ReplenishmentFromEntranceCancelOperation([XmlElement("ReplenishmentFromEntranceCancelRequest", Namespace = Espace)] ReplenishmentFromEntranceCancelRequestType request)
        {
            return (ReplenishmentFromEntranceCancelResponseType)Invoke("ReplenishmentFromEntranceCancelOperation", new object[] { request })[0];
        }

        /// <summary>
        /// ReturnCash and PowerControl each send an Option and receive only result.
        /// </summary>
        [SoapDocumentMethod(Espace + "/ReturnCashOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ReturnCashResponse", Namespace = Espace)]
        public ReturnCashResponseType ReturnCashOperation([XmlElement("ReturnCashRequest", Namespace = Espace)] ReturnCashRequestType request)
        {
            return (ReturnCashResponseType)Invoke("ReturnCashOperation", new object[] { request })[0];
        }

        [SoapDocumentMethod(Espace + "/PowerControlOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("PowerControlResponse", Namespace = Espace)]
        public PowerControlResponseType PowerControlOperation([XmlElement("PowerControlRequest", Namespace = Espace)] PowerControlRequestType request)
        {
            return (PowerControlResponseType)Invoke("PowerControlOperation", new object[] { request })[0];
        }

        /// <summary>
        /// Cassette replenishment: start replies with result only, and end replies with a single
        /// Cash element, like Cashout.
        /// </summary>
        [SoapDocumentMethod(Espace + "/StartReplenishmentFromCassetteOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("StartReplenishmentFromCassetteResponse", Namespace = Espace)]
        public StartReplenishmentFromCassetteResponseType StartReplenishmentFromCassetteOperation([XmlElement("StartReplenishmentFromCassetteRequest", Namespace = Espace)] StartReplenishmentFromCassetteRequestType request)
        {
            return (StartReplenishmentFromCassetteResponseType)Invoke("StartReplenishmentFromCassetteOperation", new object[] { request })[0];
        }

        [SoapDocumentMethod(Espace + "/EndReplenishmentFromCassetteOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("EndReplenishmentFromCassetteResponse", Namespace = Espace)]
        public EndReplenishmentFromCassetteResponseType EndReplenishmentFromCassetteOperation([XmlElement("EndReplenishmentFromCassetteRequest", Namespace = Espace)] EndReplenishmentFromCassetteRequestType request)
        {
            return (EndReplenishmentFromCassetteResponseType)Invoke("EndReplenishmentFromCassetteOperation", new object[] { request })[0];
        }

        /// <summary>
        /// EnableDenom and DisableDenom reuse the Cashout request shape of Id, SeqNo and one Cash
        /// element, and both reply with result only.
        /// </summary>
        [SoapDocumentMethod(Espace + "/EnableDenomOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("EnableDenomResponse", Namespace = Espace)]
        public EnableDenomResponseType EnableDenomOperation([XmlElement("EnableDenomRequest", Namespace = Espace)] EnableDenomRequestType request)
        {
            return (EnableDenomResponseType)Invoke("EnableDenomOperation", new object[] { request })[0];
        }

        [SoapDocumentMethod(Espace + "/DisableDenomOperation", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("DisableDenomResponse", Namespace = Espace)]
        public DisableDenomResponseType DisableDenomOperation([XmlElement("DisableDenomRequest", Namespace = Espace)] DisableDenomRequestType request)
        {
            return (DisableDenomResponseType)Invoke("DisableDenomOperation", new object[] { request })[0];
        }

    }

    /// <summary>
    /// Shared base for every typed completion argument. The error, cancelled flag and user state go
    /// to AsyncCompletedEventArgs, and the raw results array is kept for Result.
    /// </summary>
    public class CompletedEventArgs<T> : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Holds the framework's results array as received; only Result reads it.
        /// </summary>
        private object[] Resultats;

        public CompletedEventArgs(InvokeCompletedEventArgs arg) : base(arg.Error, arg.Cancelled, arg.UserState)
        {
            Resultats = arg.Results;
        }

        public T Result
        {
            get
            {
                // Throws before any cast when the call failed or was cancelled: a
                // TargetInvocationException wrapping Error, or an InvalidOperationException for
                // cancellation. Handlers should therefore test e.Error and e.Cancelled first.
                RaiseExceptionIfNecessary();
                // Index 0 is the return value, as in the synchronous wrappers. T is fixed by each
                // subclass; for example, GetStatusCompletedEventArgs casts to StatusResponseType.
                return (T)Resultats[0];
            }
        }
    }


    /// <summary>
    /// Each of the eight asynchronous operations has one delegate and one argument class. The
    /// argument classes only pass the framework arguments to the generic base, which fixes the
    /// Result type.
    /// </summary>
    public delegate void GetStatusCompletedEventHandler(object sender, GetStatusCompletedEventArgs e);

    public class GetStatusCompletedEventArgs : CompletedEventArgs<StatusResponseType>
    {
        public GetStatusCompletedEventArgs(InvokeCompletedEventArgs arg) : base(arg) { }
    }

    public delegate void InventoryOperationCompletedEventHandler(object sender, InventoryOperationCompletedEventArgs e);

    public class InventoryOperationCompletedEventArgs : CompletedEventArgs<InventoryResponseType>
    {
        public InventoryOperationCompletedEventArgs(InvokeCompletedEventArgs arg) : base(arg) { }
    }

    public delegate void ChangeOperationCompletedEventHandler(object sender, ChangeOperationCompletedEventArgs e);

    public class ChangeOperationCompletedEventArgs : CompletedEventArgs<ChangeResponseType>
    {
        public ChangeOperationCompletedEventArgs(InvokeCompletedEventArgs arg) : base(arg) { }
    }

    public delegate void StartCashinOperationCompletedEventHandler(object sender, StartCashinOperationCompletedEventArgs e);

    public class StartCashinOperationCompletedEventArgs : CompletedEventArgs<StartCashinResponseType>
    {
        public StartCashinOperationCompletedEventArgs(InvokeCompletedEventArgs arg) : base(arg) { }
    }

    public delegate void EndCashinOperationCompletedEventHandler(object sender, EndCashinOperationCompletedEventArgs e);

    public class EndCashinOperationCompletedEventArgs : CompletedEventArgs<EndCashinResponseType>
    {
        public EndCashinOperationCompletedEventArgs(InvokeCompletedEventArgs arg) : base(arg) { }
    }

    public delegate void CashinCancelOperationCompletedEventHandler(object sender, CashinCancelOperationCompletedEventArgs e);

    public class CashinCancelOperationCompletedEventArgs : CompletedEventArgs<CashinCancelResponseType>
    {
        public CashinCancelOperationCompletedEventArgs(InvokeCompletedEventArgs arg) : base(arg) { }
    }

    public delegate void CashoutOperationCompletedEventHandler(object sender, CashoutOperationCompletedEventArgs e);

    public class CashoutOperationCompletedEventArgs : CompletedEventArgs<CashoutResponseType>
    {
        public CashoutOperationCompletedEventArgs(InvokeCompletedEventArgs arg) : base(arg) { }
    }

    /// <summary>
    /// Last pair, for CollectOperationAsync; its Result is a CollectResponseType with repeated Cash
    /// elements.
    /// </summary>
    public delegate void CollectOperationCompletedEventHandler(object sender, CollectOperationCompletedEventArgs e);

    public class CollectOperationCompletedEventArgs : CompletedEventArgs<CollectResponseType>
    {
        public CollectOperationCompletedEventArgs(InvokeCompletedEventArgs arg) : base(arg) { }
    }

    // Données

    public class DenominationType
    {
        /// <summary>
        /// These four fields are XML attributes, and the two fields below are child elements named
        /// after the fields. All are strings, so any numeric meaning is left to the caller.
        /// </summary>
        [XmlAttribute] public string cc;
        [XmlAttribute] public string fv;
        [XmlAttribute] public string rev;
        [XmlAttribute] public string devid;
        public string Piece;
        public string Status;
    }

    public class CashType
    {
        [XmlAttribute] public string type;
        /// <summary>
        /// XmlElement on an array writes one Denomination element per item directly under Cash,
        /// with no wrapping list element.
        /// </summary>
        [XmlElement("Denomination")] public DenominationType[] Denomination;
    }

    public class DevStatusType
    {
        [XmlAttribute] public string devid;
        [XmlAttribute] public string st;
        [XmlAttribute] public string val;
    }

    public class StatusType
    {
        public string Code;
        /// <summary>
        /// Repeated DevStatus elements, one per array item, follow the Code element.
        /// </summary>
        [XmlElement("DevStatus")] public DevStatusType[] DevStatus;
    }

    public class CashUnitType
    {
        /// <summary>
        /// All five unit attributes are strings as sent; the unit's denominations follow as
        /// repeated Denomination elements.
        /// </summary>
        [XmlAttribute] public string unitno;
        [XmlAttribute] public string st;
        [XmlAttribute] public string nf;
        [XmlAttribute] public string ne;
        [XmlAttribute] public string max;
        [XmlElement("Denomination")] public DenominationType[] Denomination;
    }

    public class CashUnitsType
    {
        [XmlAttribute] public string devid;
        /// <summary>
        /// One CashUnit element per array item, under a CashUnits element whose devid attribute is
        /// written as text.
        /// </summary>
        [XmlElement("CashUnit")] public CashUnitType[] CashUnit;
    }

    public class RequireVerifyCollectionContainerType
    {
        [XmlAttribute] public string devid;
        [XmlAttribute] public string val;
    }

    /// <summary>
    /// Adds nothing to the base; its own type lets the RequireVerifyMixStacker array hold it.
    /// </summary>
    public class RequireVerifyMixStackerType : RequireVerifyCollectionContainerType { }

    public class RequireVerifyDenominationType : RequireVerifyCollectionContainerType
    {
        /// <summary>
        /// Adds a Cash child element to the inherited devid and val attributes.
        /// </summary>
        public CashType Cash;
    }

    public class RequireVerifyInfosType
    {
        /// <summary>
        /// Field names differ from element names, so only the names given in XmlElement have to
        /// match the wire format. Each array maps repeated elements of that name with no wrapper.
        /// </summary>
        [XmlElement("RequireVerifyDenomination")] public RequireVerifyDenominationType[] RequireVerifyDenominationInfos;
        [XmlElement("RequireVerifyCollectionContainer")] public RequireVerifyCollectionContainerType[] RequireVerifyCollectionContainerInfos;
        [XmlElement("RequireVerifyMixStacker")] public RequireVerifyMixStackerType[] RequireVerifyMixStackerInfos;
    }

    // Options : leur valeur est dans l'attribut type

    public class OptionType
    {
        /// <summary>
        /// Every option subclass below inherits only this attribute. The element name in a request
        /// comes from the field holding it, such as Option or Partial.
        /// </summary>
        [XmlAttribute] public string type;
    }

    /// <summary>
    /// These empty subclasses give each request field its own declared type. Since each field's
    /// type matches exactly, no xsi:type is written.
    /// </summary>
    public class StatusOptionType : OptionType { }
    public class RequireVerificationType : OptionType { }
    public class InventoryOptionType : OptionType { }
    public class LockUnitOptionType : OptionType { }
    public class UnLockUnitOptionType : OptionType { }
    public class CounterClearOptionType : OptionType { }
    public class CollectOptionType : OptionType { }
    public class CollectPartialType : OptionType { }
    public class ReturnCashOptionType : OptionType { }
    public class PowerControlOptionType : OptionType { }

    // Demandes

    public class RequestType
    {
        /// <summary>
        /// Inherited by every request, so each one starts with Id and then SeqNo. Base class fields
        /// are written before the fields a subclass adds.
        /// </summary>
        public string Id;
        public string SeqNo;
    }

    public class RegisterEventRequestType : RequestType
    {
        /// <summary>
        /// Both travel as text, so the port number is sent exactly as given.
        /// </summary>
        public string Url;
        public string Port;
    }

    /// <summary>
    /// Same fields as registration through inheritance, serialized under its own request element.
    /// </summary>
    public class UnRegisterEventRequestType : RegisterEventRequestType { }

    public class StatusRequestType : RequestType
    {
        /// <summary>
        /// Either may be left null to omit that element from the request.
        /// </summary>
        public StatusOptionType Option;
        public RequireVerificationType RequireVerification;
    }

    public class InventoryRequestType : RequestType
    {
        public InventoryOptionType Option;
    }

    public class LockUnitRequestType : RequestType
    {
        public LockUnitOptionType Option;
    }

    public class UnLockUnitRequestType : RequestType
    {
        public UnLockUnitOptionType Option;
    }

    public class CounterClearRequestType : RequestType
    {
        public CounterClearOptionType Option;
    }

    public class ReturnCashRequestType : RequestType
    {
        public ReturnCashOptionType Option;
    }

    public class PowerControlRequestType : RequestType
    {
        public PowerControlOptionType Option;
    }

    public class ChangeRequestType : RequestType
    {
        /// <summary>
        /// Text, not a number, so formatting and the decimal separator are up to the caller.
        /// </summary>
        public string Amount;
    }

    public class CashoutRequestType : RequestType
    {
        /// <summary>
        /// A single Cash element, unlike the Cash arrays in several replies.
        /// </summary>
        public CashType Cash;
    }

    /// <summary>
    /// Both reuse the Cashout request shape: Id, SeqNo and one Cash element.
    /// </summary>
    public class EnableDenomRequestType : CashoutRequestType { }
    public class DisableDenomRequestType : CashoutRequestType { }

    public class CollectRequestType : RequestType
    {
        /// <summary>
        /// Written in this order after Id and SeqNo; null members are omitted.
        /// </summary>
        public CollectOptionType Option;
        public RequireVerificationType RequireVerification;
        public CollectPartialType Partial;
        public CashType Cash;
    }

    /// <summary>
    /// These requests carry only the inherited Id and SeqNo.
    /// </summary>
    public class OpenExitCoverRequestType : RequestType { }
    public class CloseExitCoverRequestType : RequestType { }
    public class ChangeCancelRequestType : RequestType { }
    public class StartCashinRequestType : RequestType { }
    public class EndCashinRequestType : RequestType { }
    public class CashinCancelRequestType : RequestType { }
    public class ResetRequestType : RequestType { }
    public class StartReplenishmentFromEntranceRequestType : RequestType { }
    public class EndReplenishmentFromEntranceRequestType : RequestType { }
    public class ReplenishmentFromEntranceCancelRequestType : RequestType { }
    public class StartReplenishmentFromCassetteRequestType : RequestType { }
    public class EndReplenishmentFromCassetteRequestType : RequestType { }

    // Réponses : le code résultat est dans l'attribut result

    public class ResponseType
    {
        /// <summary>
        /// Held as text; nothing here interprets it, so callers compare the string themselves.
        /// </summary>
        [XmlAttribute] public string result;
    }

    /// <summary>
    /// These replies carry only result.
    /// </summary>
    public class RegisterEventResponseType : ResponseType { }
    public class UnRegisterEventResponseType : ResponseType { }
    public class LockUnitResponseType : ResponseType { }
    public class UnLockUnitResponseType : ResponseType { }
    public class CounterClearResponseType : ResponseType { }
    public class OpenExitCoverResponseType : ResponseType { }
    public class CloseExitCoverResponseType : ResponseType { }
    public class ChangeCancelResponseType : ResponseType { }
    public class StartCashinResponseType : ResponseType { }
    public class StartReplenishmentFromEntranceResponseType : ResponseType { }
    public class StartReplenishmentFromCassetteResponseType : ResponseType { }
    public class ReturnCashResponseType : ResponseType { }
    public class PowerControlResponseType : ResponseType { }
    public class EnableDenomResponseType : ResponseType { }
    public class DisableDenomResponseType : ResponseType { }

    /// <summary>
    /// Status follows result; StatusResponseType and ChangeResponseType inherit both.
    /// </summary>
    public class ResetResponseType : ResponseType
    {
        public StatusType Status;
    }

    public class StatusResponseType : ResetResponseType
    {
        /// <summary>
        /// Written after the inherited result and Status.
        /// </summary>
        public RequireVerifyInfosType RequireVerifyInfos;
    }

    public class InventoryResponseType : ResponseType
    {
        /// <summary>
        /// Unlike most replies, Inventory returns Id and SeqNo elements along with result.
        /// </summary>
        public string Id;
        public string SeqNo;
        public string User;
        [XmlElement("Cash")] public CashType[] Cash;
        [XmlElement("CashUnits")] public CashUnitsType[] CashUnits;
    }

    public class ChangeResponseType : ResetResponseType
    {
        /// <summary>
        /// Amount and ManualDeposit are text, and Cash repeats once per array item after them.
        /// </summary>
        public string Amount;
        public string ManualDeposit;
        [XmlElement("Cash")] public CashType[] Cash;
    }

    public class CollectResponseType : ResponseType
    {
        /// <summary>
        /// Repeated Cash elements, one per array item; CashinCancelResponseType and the entrance
        /// cancel reply extend this type.
        /// </summary>
        [XmlElement("Cash")] public CashType[] Cash;
    }

    public class CashinCancelResponseType : CollectResponseType
    {
        /// <summary>
        /// Adds ManualDeposit after the inherited repeated Cash elements.
        /// </summary>
        public string ManualDeposit;
    }

    /// <summary>
    /// Same shape as CashinCancelResponseType under its own element name.
    /// </summary>
    public class ReplenishmentFromEntranceCancelResponseType : CashinCancelResponseType { }

    public class CashoutResponseType : ResponseType
    {
        /// <summary>
        /// One Cash element, not an array. EndCashin and both end-of-replenishment replies derive
        /// from this type.
        /// </summary>
        public CashType Cash;
    }

    public class EndReplenishmentFromCassetteResponseType : CashoutResponseType { }

    public class EndCashinResponseType : CashoutResponseType
    {
        /// <summary>
        /// Adds ManualDeposit after the single Cash; EndReplenishmentFromEntranceResponseType
        /// reuses this shape unchanged.
        /// </summary>
        public string ManualDeposit;
    }

    public class EndReplenishmentFromEntranceResponseType : EndCashinResponseType { }
}
