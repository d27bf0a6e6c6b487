/*
 * Handles game server callbacks. Periodic check data is split into Facebook payment verification,
 * mobile store validation and an inbox count update, while tournament lists and connection changes
 * go to the tournament component when it exists. Also defines the serialized resource and
 * tournament records and the plain check and payment payload classes.
 */
using GameDevWare.Serialization;
using System.Collections.Generic;
using M3Tournaments;

[TypeSerializer(typeof(ExtendedSaveItemSerializer<GameResource>))]
public class GameResource
{
    /// <summary>
    /// The currency is declared with int as its serialized type under the short key "i"; the
    /// private setter leaves the constructor and deserialization as the ways to set it.
    /// </summary>
    [ExtendedDataMember("i", typeof(int), DataMemberSerializationOptions.Required)] public CrossCurrency Id { get; private set; }
    [ExtendedDataMember("a", null, DataMemberSerializationOptions.Required)] public int Amount { get; set; }

    public GameResource()
    {
    }

    public GameResource(CrossCurrency type)
    {
        Id = type;
    }
}

public class GSEventHandler : IGameServerEventHandler
{
    public void OnCheckDataReceived(CheckData checkData)
    {
        var payments = checkData.payments;
        // Payments are handled before the next store validation; each helper does nothing unless
        // the active payment system is of its own type.
        OnNewFBPaymentsReceived(payments);
        ValidateNextIAP();

        // Example: 2 requests and 3 gifts show an inbox count of 5.
        var receivedRequestsCount = checkData.requests + checkData.gifts;
        SimpleMonoSingleton<MessagesManager>.Instance.UpdateMessagesCount(receivedRequestsCount);
    }

    public void OnM3TournamentDataReceived(List<M3TournamentDTO> m3Tournaments)
    {
        // Tournament data is dropped if it arrives before the controller or its tournament
        // component exists, or if the list is null.
        if (GameController.HasInstance && GameController.Instance.M3Tournaments != null && m3Tournaments != null)
        {
            GameController.Instance.M3Tournaments.UpdateTournaments(m3Tournaments);
        }
    }

    public void OnGameServerTimerUpdated()
    {
    }

    public void ConnectionStatusChanged(bool isConnected)
    {
        // Only connecting is forwarded; a disconnect does nothing here.
        if (isConnected && GameController.HasInstance && GameController.Instance.M3Tournaments != null)
        {
            GameController.Instance.M3Tournaments.OnConnected();
        }
    }

    private void OnNewFBPaymentsReceived(List<FBPaymentDTO> paymentsData)
    {
        if (!IapController.HasInstance)
            return;

        var paymentSystem = IapController.Instance.PaymentSystem as FBPaymentSystem;
        // Payments received before the FB payment system initializes are not stored, so this class
        // does not recheck them later.
        if (paymentSystem != null && paymentSystem.IsInitialized())
        {
            paymentSystem.CheckPaymentsOnServer(paymentsData);
        }
    }

    private void ValidateNextIAP()
    {
        if (!IapController.HasInstance)
            return;

        var paymentSystem = IapController.Instance.PaymentSystem as MobileStorePaymentSystem;
        if (paymentSystem != null)
        {
            paymentSystem.ValidateNext();
        }
    }
}

public class CheckData
{
    public List<FBPaymentDTO> payments;
    public int requests;
    public int gifts;
    public long ts;
    public List<M3TournamentDTO> m3Tournaments;
}

public class FBPaymentDTO
{
    public string status;
    public string id;
    public int test;
    public List<FBPaymentItemDTO> items;
}

namespace M3Tournaments
{
    [TypeSerializer(typeof(ExtendedSaveItemSerializer<M3TournamentDTO>))]
    public class M3TournamentDTO
    {
        /// <summary>
        /// Each tournament field maps to a short required key, e.g. "st" for status and "n" for
        /// position.
        /// </summary>
        [ExtendedDataMember("id", null, DataMemberSerializationOptions.Required)]
        public string m3TourId;

        [ExtendedDataMember("type", null, DataMemberSerializationOptions.Required)]
        public M3TournamentType m3TourType;

        [ExtendedDataMember("st", null, DataMemberSerializationOptions.Required)]
        public M3TournamentStatus status;

        [ExtendedDataMember("n", null, DataMemberSerializationOptions.Required)]
        public int position;

        [ExtendedDataMember("s", null, DataMemberSerializationOptions.Required)]
        public int score;

        [ExtendedDataMember("et", null, DataMemberSerializationOptions.Required)]
        public int endTime;
    }
}
