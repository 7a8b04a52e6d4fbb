namespace LootorDie2
{
    /// <summary>
    /// Record kinds written as the first byte of a network record; ReceiveNetworkData switches on them.
    /// </summary>
    public enum PacketType : byte
    {
        newslime = 8
    }
}
