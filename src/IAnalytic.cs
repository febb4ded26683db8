/*
 * Defines the contract an analytics backend implements, so that game code can report events
 * without depending on a particular service. A caller starts it with Init, passing the service and
 * app ids and whether this is a first play. It can then check Initialised and may attach
 * demographic and user data. The remaining methods cover generic events, the level lifecycle of
 * start, complete, fail and replay, tutorial steps, purchases and currency flow, achievements,
 * social actions, launches from a push notification and indicators. Every method returns void, so
 * no call reports back whether an event was accepted.
 */
using System;
using LANTAVAN.Utilities;

/// <summary>
/// FireEvent is overloaded for float and string values. An int argument binds to the float
/// overload, so integer values go through FireDiscreteEvent instead. Init's payloadId defaults to
/// an empty string, which lets a caller with no user id leave it out. FirePurchaseEvent passes cost
/// as a string together with a validity flag. FireSpentCurrency and FireReceivedCurrency share one
/// parameter order: type, amount, product, product type. Swapping their string arguments still
/// compiles, and only the method chosen tells whether the balance went down or up.
/// </summary>
public interface IAnalytic
{
  #region properties

  /// <summary>
  /// Gets a value indicating whether <see cref="IAnalytic"/> is initialised.
  /// </summary>
  /// <value><c>true</c> if initialised; otherwise, <c>false</c>.</value>
  bool Initialised { get; }

  #endregion //properties

  #region methods

  /// <summary>
  /// Init the service
  /// </summary>
  /// <param name="serviceId">service Id</param>
  /// <param name="appId">application Id</param>
  /// <param name="firstPlay">if value set to <c>true</c> [first play].</param>
  /// <param name="payloadId">optional id of user to attach as payload.</param>
  void Init( string serviceId, string appId, bool firstPlay, string payloadId = "");

  /// <summary>
  /// Setup Player demograhics info - Useful for data segmentation
  /// </summary>
  void SetBirthYear( int year );

  /// <summary>
  /// Sets the gender.
  /// </summary>
  /// <param name="isMale">If set to <c>true</c>, user is male.</param>
  void SetGender( bool isMale );

  /// <summary>
  /// Sets the currency code.
  /// </summary>
  /// <param name="currencyCode">Currency code.</param>
  void SetCurrencyCode( string currencyCode );

  /// <summary>
  /// Associates an arbitrary string id with this user.
  /// </summary>
  /// <param name="id">Identifier.</param>
  void AddUserId(string id);

  /// <summary>
  /// Fired the simple event.
  /// </summary>
  /// <param name="id">Event Id mostly uses for notioning.</param>
  void FireEvent( string id );

  /// <summary>
  /// Fired the event with value.
  /// </summary>
  /// <param name="id">Event Id mostly uses for notioning.</param>
  void FireEvent(string id, float value);

  /// <summary>
  /// Fired the event with discrete value.
  /// </summary>
  /// <param name="id">Event Id mostly uses for notioning.</param>
  /// <param name="value">The discrete value.</param>
  void FireDiscreteEvent(string id, int value);

  /// <summary>
  /// Fire the event with key and value.
  /// </summary>
  /// <param name="id">Event Id mostly uses for notioning.</param>
  void FireEvent(string id, string value);

  /// <summary>
  /// Fires the level complete.
  /// </summary>
  /// <param name="id">Level Id</param>
  void FireLevelComplete( int level, int score );

  /// <summary>
  /// Fires the level failed.
  /// </summary>
  /// <param name="id">Level Id</param>
  void FireLevelFailed( int level);

  /// <summary>
  /// Fires the level start.
  /// </summary>
  /// <param name="id">Level Id</param>
  void FireLevelStart( int level );

  /// <summary>
  /// Fires the level replayed.
  /// </summary>
  /// <param name="id">Level Id</param>
  /// <param name="score">number of score at the time of quiting</param>
  void FireLevelReplayed( int level, int score);
  //sends a tutorial complete event for the step

  /// <summary>
  /// Fires the tutorial step complete.
  /// </summary>
  /// <param name="index">Index.</param>
  void FireTuteStepComplete( int index );
  //sends a tutorial start event for the step

  /// <summary>
  /// Fires the tutorial step start.
  /// </summary>
  /// <param name="index">Index.</param>
  void FireTuteStepStart( int index );

  /// <summary>
  /// Fires the tutorial complete.
  /// </summary>
  void FireTutorialComplete( bool success );

  /// <summary>
  /// Fires a standardized purchase completion event.
  /// </summary>
  /// <param name="product">Product.</param>
  /// <param name="currencyCode">currency code used in the purchase.</param>
  /// <param name="receipt">receipt.</param>
  /// <param name="signature">signature.</param>
  /// <param name="cost">cost.</param>
  /// <param name="source">screen the user began the coin purchase - if known</param>
  void FirePurchaseEvent(string product, string currencyCode, string receipt, string signature, string cost, string source, bool valid);

  /// <summary>
  /// Fires a standardized transaction event indicating that currency of a certain type has been
  /// spent, or its balance decreased.
  /// </summary>
  /// <param name="type">Type.</param>
  /// <param name="amount">amount removed.</param>
  /// <param name="product">Product.</param>
  /// <param name="productType">Product type.</param>
  void FireSpentCurrency( string type, int amount, string product, string productType );

  /// <summary>
  /// Fires a standardized transaction event indicating that currency of a certain type has been
  /// received, or its balance increased.
  /// </summary>
  /// <param name="type">Type.</param>
  /// <param name="amount">amount added.</param>
  /// <param name="product">Product.</param>
  /// <param name="productType">Product type.</param>
  void FireReceivedCurrency(string type, int amount, string product, string productType);

  /// <summary>
  /// Tracks an achievement being completed by the player.
  /// </summary>
  /// <param name="id">id of the achievement.</param>
  void FireAchievementUnlocked( string id );

  /// <summary>
  /// Fired when the user logs in via a social network.
  /// </summary>
  /// <param name="network">network name.</param>
  /// <param name="source">Source.</param>
  void FireSocialLogin( string network, string source );

  /// <summary>
  /// Fired when the user sends a request via social network, or share something.
  /// </summary>
  /// <param name="shareId">id that identifies the thing shared.</param>
  /// <param name="source">Source.</param>
  void FireSocialRequest(string shareId, string source);

  /// <summary>
  /// Fired when the user sends an invite via social network.
  /// </summary>
  /// <param name="source">Source.</param>
  void FireSocialInvite( string source );

  /// <summary>
  /// Fired when the user launches the app from a push notification.
  /// </summary>
  /// <param name="pushId">identifier for the notification.</param>
  void FireOpenedFromPush(string pushId);

  /// <summary>
  /// Fired when an indicator is first shown.
  /// </summary>
  /// <param name="id">Identifier.</param>
  void FireIndicator( string id);

  #endregion //methods
}
