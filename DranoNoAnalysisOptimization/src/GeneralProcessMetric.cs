namespace DranoNo.Analysis
{
    /// <summary>
    /// The publications every analysis process makes, matched against SubscriptionRequest.PropertyId:
    /// the space generators publish their decoder to the requests for 0.
    /// </summary>
    public enum GeneralProcessMetric
    {
        Decoder = 0
    }
}
