using System;


//Player status relative to a match
public enum GK_PlayerConnectionState
{
	Unknown,
	Connected,
	Disconnected
}

public enum GK_MatchType
{
	TurnBased,
	RealTime
}

public enum GK_MatchSendDataMode
{
	/// <summary>
	/// Values follow declaration order from 0; keep the order if values cross code boundaries.
	/// </summary>
	RELIABLE,
	UNRELIABLE,
}

public enum GK_InviteRecipientResponse
{
	Accepted,
	Declined,
	Failed,
	Incompatible,
	UnableToConnect,
	NoAnswer
}

public enum GK_TurnBasedParticipantStatus
{
	Unknown,
	Invited,
	Declined,
	Matching,
	Active,
	Done
}

//Turn-based match status
public enum GK_TurnBasedMatchStatus
{
	Unknown, //The match status is unknown.
	Open, //In Progress
	Ended, //The match has ended.
	Matching //Waiting for auto-match.
}


/// <summary>
/// Types of outcomes for the ending of a match.
/// Indicates whether a participant quit, 
/// and whether they won or lost. 
/// </summary>
public enum GK_TurnBasedMatchOutcome
{
	
	/// <summary>
	/// Values follow declaration order from 0, so inserting a member shifts every later one.
	/// </summary>
	None,
	Quit,
	
	// For win/loss style games
	Won,
	Lost,
	
	Tied,
	TimeExpired,
	
	First,
	
	Second,
	
	Third,
	Fourth,
	
}



/// <summary>
/// Time span of the scores to get.
/// </summary>
public enum GK_TimeSpan
{
	TODAY,
	WEEK,
	ALL_TIME
}

/// <summary>
/// get Global or Friends collection of scores
/// </summary>
public enum GK_CollectionType
{
	/// <summary>
	/// Explicit values: GLOBAL is 1 and FRIENDS is 0, the reverse of their order here.
	/// </summary>
	GLOBAL=1,
	FRIENDS=0
}

/// <summary>
/// The size of the returned photo that is associated with a player. 
/// </summary>
public enum GK_PhotoSize
{
	GKPhotoSizeSmall,
	GKPhotoSizeNormal
}
/// <summary>
/// The trailing semicolon after the enum is allowed and adds nothing.
/// </summary>
public enum GameLanguage{ EN,CN};
