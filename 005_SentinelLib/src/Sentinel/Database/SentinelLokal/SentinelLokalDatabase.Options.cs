using System;

namespace Sentinel.Database.SentinelLokal
{
    /// <summary>A practice's (ydernr) sign-up to rules: table S__RegelTilmelding, one row per Ydernr, Initialer and Regel_Id.</summary>
    public partial class SentinelLokalDatabase
    {
        /// <summary>Signs the ydernr and user up for the rule (tilmeld) or off it; on sign-off the row stays with Tilmeldt = 0.</summary>
        public void AendreYdernummerTilmeldingTilRegel(int regel, string ydernr, string initialer, bool tilmeld)
        {
            Try("AendreYdernummerTilmeldingTilRegel", () =>
            {
                if (Execute("UPDATE S__RegelTilmelding SET Tilmeldt = @p3, Opdateret = @p4 WHERE Ydernr = @p0 AND Initialer = @p1 AND Regel_Id = @p2", ydernr, initialer ?? "", regel, tilmeld, DateTime.Now) == 0)
                    Execute("INSERT INTO S__RegelTilmelding (Ydernr, Initialer, Regel_Id, Tilmeldt, DB_Id, Opdateret) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", ydernr, initialer ?? "", regel, tilmeld, GetDB_Id(), DateTime.Now);
            });
        }
    }
}
