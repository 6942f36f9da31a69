/// <summary>
/// Message identifiers for asset checking, numbered from zero in declaration order.
/// </summary>
internal enum AssetsCheckingMessagesIDs
{
	Null,
	FetchingList,
	VersionCheck,
	AssetsCheck,
	EnterGame,
    PacketSize
}
