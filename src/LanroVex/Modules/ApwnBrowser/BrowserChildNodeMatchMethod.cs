namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// How the browser decides which catalog nodes belong under a parent.
    /// </summary>
    public enum BrowserChildNodeMatchMethod
    {
        /// <summary>Add fixed children immediately (no CxsId loop), e.g. Flowsheeting Options.</summary>
        Always,

        /// <summary>Loop parent CxsIds; child registered under every id (Blocks, Column utilities, etc.).</summary>
        PerCxsChild,

        /// <summary>Loop parent CxsIds; match child nodeId segment to CxsId string (Controllers, Sensors).</summary>
        PerCxsChildByName,

        /// <summary>Loop parent CxsIds; match CxsId type to child nodeId segment (Streams).</summary>
        PerCxsChildByType,

        /// <summary>Active nearing or rating column; child catalog id matches CxsId type (Hydraulics, Profile).</summary>
        ActiveColumnRating
    }
}
