using TSCommon;

namespace AlnoTra.Contants
{
    internal static class StaticResource
    {
        /// <summary>
        /// The product line the launcher belongs to.
        /// </summary>
        internal static PidEnum CurProduct => PidEnum.Galtanix_Transfer_Line;
    }
}
