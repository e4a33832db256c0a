/*
 * Abstract resource carrying a user id, a client id, a verb name and a payload string. The Payload
 * setter stores the value and then calls the OnPayloadChanged hook, which does nothing here.
 * IsCapturePostTransactionVerb is true only for the verb "posttransaction", in any case, when
 * ClientId is one of the two capture client ids.
 */
using Newtonsoft.Json;
using BraviNor.Common.Localization;
using BraviNor.Model.Resource;
using System;

namespace BraviNor.Model
{
  public abstract class VerbResourceBase : ResourceBase
  {
    private string _payload;

    #region Json Serialized Properties
    [JsonProperty("userId")]
    public string UserId { get; set; }

		[JsonProperty("clientId")]
		public string ClientId { get; set; }

    [JsonProperty("verb")]
		public string Verb { get; set; }

		[JsonProperty("payload")]
    public string Payload
    {
      get { return _payload; }
      set
      {
        _payload = value;
        // The hook runs after the value is stored, so an override sees the new payload; it fires
        // on every assignment, including null, repeated values and JSON deserialization.
        OnPayloadChanged();
      }
    }
    #endregion;

    #region Public Methods
		public bool IsCapturePostTransactionVerb { get { return (!string.IsNullOrWhiteSpace(Verb) && Verb.Equals("posttransaction", StringComparison.InvariantCultureIgnoreCase) && HasCaptureClientId()) ; } }

    #endregion;

		#region Private
		private bool HasCaptureClientId()
		{
			// ClientId must match one of the two capture constants exactly; unlike the verb check,
			// the comparison is case-sensitive.
			return (!string.IsNullOrWhiteSpace(ClientId) && (ClientId.Equals(BraviNor.Common.Constants.Authentication.CaptureClientId, StringComparison.InvariantCulture) || ClientId.Equals(BraviNor.Common.Constants.Authentication.CaptureLegacyVerbClientId, StringComparison.InvariantCulture)));
		}
		#endregion;

		#region Overridable Methods
		protected virtual void OnPayloadChanged()
    {
    }
    #endregion

  }
}
