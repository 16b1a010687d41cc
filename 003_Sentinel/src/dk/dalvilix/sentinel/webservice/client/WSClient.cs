/*
 * Wraps calls to two web service proxies, one for data exchange and one for restore, which live in
 * static fields created once by the static constructor. A call builds or takes an XmlDocument and
 * usually zips it before sending. It calls the proxy while holding that proxy's lock, so one
 * thread at a time uses each proxy. It then unwraps the reply and reads ReturnVal/ReturnCode,
 * where a nonzero code or an exception means failure. Most calls retry with configured counts and
 * pauses and then throw WSClientException with the last code and text. getDataToRestore instead
 * downloads a file in chunks and reports failure as false.
 */
namespace dk.dalvilix.sentinel.webservice.client
{
    using System;
    using System.Xml;
    using System.IO;
    using SentinelLib.dk.welvelio.sentinel.webservice.client.lorbetec.fea.sentinel;
    using SentinelLib.dk.welvelio.sentinel.webservice.client.lorbetec.fea.sentinelrestore;
    using dk.welvelio.Log;
    using dk.welvelio.Property;
    using dk.dalvilix.Util;
    using dk.welvelio;
    using static dk.dalvilix.Util.XmlUtil;
    using static dk.welvelio.Log.Logs;
    using System.Linq;
    using System.Collections.Generic;

    /// <summary>
    /// Undtagelse som kastes af WSClient, når kommunikationen med SentinelWS fejler.
    /// </summary>
    public class WSClientException : ApplicationException
    {
        /// <summary>
        /// Kept apart from Message so callers can branch on the numeric code; the WSClient methods
        /// pass -9 when a call threw or the reply had no readable code.
        /// </summary>
        private int errorCode;
        private string errorText;

        /// <summary>
        /// Konsturktør.
        /// </summary>
        /// <param name="errCode">Returkode.</param>
        /// <param name="errText">Fejlmeddelelse.</param>
        public WSClientException(int errCode, string errText)
            : base(string.Format("Sentinel Web Service Client exception:\n" +
                "ErrorCode: {0}\nErrorText: {1}",
                errCode, errText))
        {
            errorCode = errCode;
            errorText = errText;
        }

        /// <summary>
        /// Konsturktør.
        /// </summary>
        /// <param name="errCode">Returkode.</param>
        /// <param name="errText">Fejlmeddelelse.</param>
        /// <param name="innerException">Indre undtagelse.</param>
        public WSClientException(int errCode, string errText,
                        Exception innerException) :
            base(string.Format("Sentinel Web Service Client exception:\n" +
                                "ErrorCode: {0}\nErrorText: {1}",
                                errCode, errText),
                                innerException)
        {
            errorCode = errCode;
            errorText = errText;
        }
        /// <summary>
        /// ErrorCode - read-only property.
        /// </summary>
        public int ErrorCode
        {
            get
            {
                return errorCode;
            }
        }
        /// <summary>
        /// ErrorText - read-only property.
        /// Fejltekst
        /// </summary>
        public string ErrorText
        {
            get
            {
                return errorText;
            }
        }
    }
    /// <summary>
    /// Klasse som bruges af SentinelExchange til at kommunikere med SentinelWS.
    /// Den encapsulerer kald til alle webservice-metoderne i SentinelWS.
    /// </summary>
    public class WSClient
    {
        /// <summary>
        /// Exchange proxy shared by all threads; every call through it, and the URL change in
        /// SetUrls, runs inside lock(sentinelWS), so calls on it are serialised.
        /// </summary>
        private static SentinelServices sentinelWS;
        /// <summary>
        /// Restore proxy with its own lock object, so a restore call and an exchange call can run
        /// at the same time while two restore calls cannot.
        /// </summary>
        private static SentinelRestoreServices sentinelRestoreDataWS;
        /// <summary>
        /// Nonzero turns on the extra logging in submitData and retrieveData, including the full
        /// request and reply XML; it is read once here, so later changes to the property do not
        /// reach this field.
        /// </summary>
        private static int ExtendedLog;

        /// <summary>
        /// Static constructør.
        /// </summary>
        static WSClient()
        {
            ExtendedLog =
                Props.GetInt(Sentinel.Constants.ExtendedLogPropName, Sentinel.Constants.defaultExtendedLog);

            // The proxies are built once and SetUrls only changes their Url in place, which keeps
            // the objects used as locks the same for the life of the process.
            sentinelWS = new SentinelServices();
            sentinelRestoreDataWS = new SentinelRestoreServices();
        }

        /// <summary>
        /// Metode til at ændre på url´en hvor sentinelws hører til.
        /// </summary>
        /// <param name="url">url som websevice klienten skal ændres til</param>
        public static void SetUrls(string url, string restoreDataUrl)
        {
            // Each Url is changed under the same lock the calls use, so a call already in progress
            // finishes against the old address before the switch.
            lock (sentinelWS) { sentinelWS.Url = url; }
            lock (sentinelRestoreDataWS) { sentinelRestoreDataWS.Url = restoreDataUrl; }
        }

        /// <summary>
        /// Forespørger Centralserveren om pakketyper som kan indkaldes.
        /// </summary>
        /// <param name="XmlProjectReq">Xml forespørgsel.</param>
        /// <returns>Liste af pakketyper som kan indkaldes.</returns>
        /// <exception cref="WSClientException">I tilfælde af dårlig forbindelse til central serveren.</exception>
        public static XmlDocument getProjectStatus(XmlDocument XmlProjectReq)
        {
            doTryLog("getProjectStatus", LogSeverity.Info);
            // maxcount is the total number of attempts, not extra retries: with maxcount 3 the
            // service is called at most three times, and a value of 0 or less still makes one
            // attempt because the loop test comes after the body.
            int maxcount = Props.GetInt(Sentinel.Constants.RetryCommunicatePropName, Sentinel.Constants.defaultRetryCommunicate);
            int retryWait = Props.GetInt(Sentinel.Constants.RetryWaitCommunicatePropName, Sentinel.Constants.defaultRetryWaitCommunicate);
            int retCode = 0;
            string retText = "???";
            XmlDocument ProjectResp = new XmlDocument();

            // k counts attempts made so far and is compared with maxcount only after an attempt.
            int k = 0;
            do
            {
                try
                {
                    // A fresh document for each attempt keeps a half-loaded reply from a failed
                    // attempt out of the next one.
                    ProjectResp = new XmlDocument();
                    lock (sentinelWS)
                    {
                        // Each attempt zips the caller's unzipped request, so a retry sends the same data.
                        XmlNode x = sentinelWS.getProjectStatus(Zip.ToZippedBase64Xml(XmlProjectReq, 10000));
                        // The proxy returns an XmlNode, so its OuterXml is loaded into a document
                        // that Zip can unwrap into the plain reply.
                        ProjectResp.LoadXml(x.OuterXml);
                        ProjectResp = Zip.FromZippedBase64Xml(ProjectResp);
                    }
                    // A missing ReturnCode or ReturnText node, or non-numeric code text, throws
                    // here inside the try and is handled like a transport error: code -9 and
                    // another attempt.
                    retCode = Int32.Parse(ProjectResp.SelectSingleNode(
                                        "/getProjectStatusResult/ReturnVal/ReturnCode").InnerText);
                    retText = ProjectResp.SelectSingleNode(
                                        "/getProjectStatusResult/ReturnVal/ReturnText").InnerText;
                }
                catch (Exception e)
                {
                    doTryLog("Exchange...getProjectStatus.Exception-->" + e.Message, LogSeverity.Error);
                    retCode = -9;
                    retText = e.Message;
                }
                k++;
                // The sleep is skipped after the last attempt, so a failing call makes maxcount
                // calls with maxcount-1 pauses of retryWait ms each.
                if (0 != retCode && k < maxcount)
                {
                    doTryLog("getProjectStatus: kommunikation med centralserver fejlede. Prøver igen om " + retryWait.ToString() + "ms.", LogSeverity.Info);
                    System.Threading.Thread.Sleep(retryWait);
                }
            } while (0 != retCode && k < maxcount);

            // On exit either the last attempt returned code 0 or every attempt failed, so callers
            // get a reply with ReturnCode 0 or a WSClientException with the last code and text.
            if (0 != retCode)
            {
                doTryLog("getProjectStatus: kommunikation med centralserver fejlede. Opgiver.", LogSeverity.Info);
                throw new WSClientException(retCode, retText);
            }
            return ProjectResp;
        }
        #region New Sentinel Exchange 3

        public static IEnumerable<string> GetPackageIds(IEnumerable<XmlElement> packages)
        {
            // Keeps only packages whose PackageId child has text, and returns those ids in their
            // original order as an array, so later changes to the source do not alter the result.
            // Example: three packages with ids a, none and b give [a, b]. A null sequence gives
            // null, which the GetChanges overload treats as nothing to commit.
            return packages?.Where(p => XmlUtil.Value(p, "PackageId", "") != "").Select(p => XmlUtil.Value(p, "PackageId", ""))?.ToArray();
        }
        /// <summary>
        /// Reduces the caller's packages to their ids and forwards to the id-based overload;
        /// passing null packages sends no Commit element at all.
        /// </summary>
        public static List<XmlElement> GetChanges(string db_id, string ydernumre, DateTime fromdatetime, DateTime toDateTime
            , IEnumerable<XmlElement> packages2Commit, string laststate, out string newstate, out bool finished, Func<bool> doTerminate)
        {
            return GetChanges(db_id, ydernumre, fromdatetime, toDateTime, GetPackageIds(packages2Commit), laststate, out newstate, out finished, doTerminate);
        }
            /// <summary>
            /// Builds a GetChangesRequest for the given db_id and ydernumre covering fromdatetime
            /// to toDateTime, optionally acknowledging earlier packages by id, and sends it through
            /// DoRequest. newstate is the state token from the reply, or laststate when the reply
            /// has none. finished is false unless the reply says otherwise. The out values are set
            /// only when DoRequest returns, because any failure throws from it.
            /// </summary>
            public static List<XmlElement> GetChanges(string db_id, string ydernumre, DateTime fromdatetime, DateTime toDateTime
            , IEnumerable<string> packageIds2Commit, string laststate, out string newstate, out bool finished, Func<bool> doTerminate)
        {
            var requestdoc = Sentinel.ComUtil.makeSimpleCommand("GetChangesRequest");
            var request = requestdoc.DocumentElement;

            // The client's assembly version travels with each request, so the server can tell
            // which client build it is talking to.
            request.SetValue("version", DivUtil.getAssemblyVersion(typeof(WSClient)));
            request.SetValue("db_id", db_id);
            request.SetValue("ydernumre", ydernumre);
            request.SetValue("laststate", laststate);
            request.SetValue("from", fromdatetime);
            request.SetValue("to", toDateTime);
            request.SetValue("localtime", DateTime.Now);
            // A non-null but empty id list still adds an empty Commit/PackageIds element, which is
            // not the same request as passing null.
            if (packageIds2Commit != null)
            {
                var pids = request.AddE("Commit").AddE("PackageIds");
                foreach (var pid in packageIds2Commit)
                {
                    pids.AddE("PackageId", pid);
                }
            }

            // DoRequest zips the request, retries and throws WSClientException unless the last
            // reply had ReturnCode 0, so everything read below comes from a successful reply.
            var response = DoRequest(requestdoc, sentinelWS.GetChanges, doTerminate).DocumentElement;
            var packages = response.Elements("Packages/Package");
            newstate = XmlUtil.Value(response, "state", laststate);
            finished = XmlUtil.Value(response, "finished", false);
            return packages;
        }

        /// <summary>
        /// Wraps the packages in a callback so the private overload can append them to the
        /// request's Packages element; the sequence is enumerated only when that callback runs
        /// during request building.
        /// </summary>
        public static bool SubmitChanges(string db_id, string ydernumre, IEnumerable<XmlElement> packages, string laststate, out string newstate, Func<bool> doTerminate)
        {
            Action<XmlElement> AddPackages = (p) => { foreach (var package in packages) p.Add(package); };
            return SubmitChanges(db_id, ydernumre, AddPackages, laststate, out newstate, doTerminate);
        }
        /// <summary>
        /// Always returns true when it returns at all: a failed exchange surfaces as
        /// WSClientException from DoRequest, never as false. newstate falls back to laststate when
        /// the reply carries no state element.
        /// </summary>
        static bool SubmitChanges(string db_id, string ydernumre, Action<XmlElement> AddPackages, string laststate, out string newstate, Func<bool> doTerminate)
        {
            var requestdoc = Sentinel.ComUtil.makeSimpleCommand("SubmitChangesRequest");
            var request = requestdoc.DocumentElement;
            request.SetValue("version", DivUtil.getAssemblyVersion(typeof(WSClient)));
            request.SetValue("db_id", db_id);
            request.SetValue("ydernumre", ydernumre);
            request.SetValue("laststate", laststate);
            var packages = request.AddE("Packages");
            AddPackages(packages);

            var response = DoRequest(requestdoc, sentinelWS.SubmitChanges, doTerminate).DocumentElement;
            newstate = XmlUtil.Value(response, "state", laststate);

            return true;
        }
        /// <summary>
        /// Retry engine for the version 3 calls. Each attempt passes the same zipped request to
        /// requestfunc under the exchange proxy's lock, then unzips the reply and reads ReturnVal.
        /// A nonzero code or any exception counts as a failure and is followed by a wait. The loop
        /// stops on success, after maxcount attempts, or once doTerminate returns true, and any
        /// failure still standing at the end is thrown as WSClientException.
        /// </summary>
        static XmlDocument DoRequest(XmlDocument requestdoc, Func<XmlDocument, XmlNode> requestfunc, Func<bool> doTerminate)
        {
            // The request is zipped once, before the loop, so every attempt resends the same
            // wrapped document; reassigning the parameter does not change the caller's reference.
            requestdoc = Zip.ToZippedBase64Xml(requestdoc, 10000);
            int ret = -9;
            string retText = "";
            // response stays null until a reply parses, and it is returned only when ret ended at
            // 0.
            XmlDocument response = null;

            int k = 0;
            int maxcount = Props.GetInt(Sentinel.Constants.RetryCommunicatePropName, Sentinel.Constants.defaultRetryCommunicate);
            int retryWait = Props.GetInt(Sentinel.Constants.RetryWaitCommunicatePropName, Sentinel.Constants.defaultRetryWaitCommunicate);
            do
            {
                // k is raised before the wait is computed, so the first attempt already uses k =
                // 1.
                k++;
                // Default wait in whole seconds grows linearly with the attempt, e.g. retryWait
                // 5000 gives 5 s, 10 s, 15 s. The server may override it through ReturnVal/Wait.
                int wait = k * retryWait / 1000;
                try
                {
                    XmlNode x;
                    lock (sentinelWS)
                    {
                        // requestfunc is a proxy method such as sentinelWS.GetChanges, so it runs
                        // under the same lock as the older single-purpose calls.
                        x = requestfunc(requestdoc);
                    }
                    response = new XmlDocument();
                    response.LoadXml(x.OuterXml);
                    response = Zip.FromZippedBase64Xml(response);
                    var responseelement = response.DocumentElement;
                    ret = XmlUtil.Value(responseelement, "ReturnVal/ReturnCode", -9);
                    retText = XmlUtil.Value(responseelement, "ReturnVal/ReturnText", "");
                    // A Wait value in the reply replaces the computed wait for this attempt only;
                    // wait is declared inside the loop, so the next attempt computes it again from
                    // k.
                    wait = XmlUtil.Value(responseelement, "ReturnVal/Wait", wait);
                }
                catch (Exception e) { ret = -9; retText = e.Message; }

                // The pause runs after the final failed attempt too, because this test ignores k.
                // Example with maxcount 3, retryWait 5000 and no Wait from the server: the service
                // is called three times with pauses of 5, 10 and 15 seconds after the calls, and
                // the method throws about 30 seconds in, or sooner if doTerminate turns true.
                if (0 != ret)
                {
                    // The logged delay is k*retryWait ms, which can differ from the real wait
                    // when the server sent its own Wait value.
                    doTryLog("Kommunikation med centralserver fejlede med kode=" + ret.ToString() + ". Prøver igen om " + (k * retryWait).ToString() + "ms.", LogSeverity.Info);
                    int l = 0;
                    // Sleeping one second at a time and polling doTerminate before each second
                    // lets a shutdown cut a long wait short within about a second.
                    while (!doTerminate() && l < wait)
                    {
                        l++;
                        System.Threading.Thread.Sleep(1000);
                    }
                }
            } while (!doTerminate() && 0 != ret && k < maxcount);

            if (0 != ret)
            {
                doTryLog("kommunikation med centralserver fejlede med kode=" + ret.ToString() + ". Opgiver.", LogSeverity.Info);
                throw new WSClientException(ret, retText);
            }
            return response;
        }
        #endregion

        // --- kald til sentinelWS ---

        /// <summary>
        /// Indsend en datapakke til sikkerhedskopi eller statusopdatering.
        /// </summary>
        /// <param name="XmlDataBlock">XML objekt indeholdende en datapakke med sentinelobjekter.</param>
        /// <returns>Statusbeskeder fra Centralserveren når pakken er modtaget og gennemlæst.</returns>
        /// <exception cref="WSClientException">I tilfælde af dårlig forbindelse til central serveren.</exception>
        public static XmlDocument submitData(XmlDocument XmlDataBlock)
        {
            // A single attempt with no retry: transport, zip or parse errors escape as their own
            // exceptions, and only a parsed nonzero ReturnCode becomes WSClientException.
            if (0 != ExtendedLog)
            {
                doTryLog("Start af submitData", LogSeverity.Info);
            }

            XmlDocument Resp = new XmlDocument();
            lock (sentinelWS)
            {
                // The parameter is replaced by its zipped form, so the extended log below records
                // the zipped request rather than the caller's XML.
                XmlDataBlock = Zip.ToZippedBase64Xml(XmlDataBlock, 10000);
                XmlNode x = sentinelWS.submitData2(XmlDataBlock);
                if (0 != ExtendedLog)
                {
                    doTryLog("Exchange service har sendt:\n" + XmlDataBlock.OuterXml + "\nResultatet var:\n" + x.OuterXml + "\n", LogSeverity.Info);
                }
                Resp.LoadXml(x.OuterXml);
                Resp = Zip.FromZippedBase64Xml(Resp);
            }
            // The return values are read outside the lock from the unzipped reply; a missing node
            // here throws NullReferenceException, not WSClientException.
            int retCode =
                Int32.Parse(Resp.SelectSingleNode
                            ("/submitDataResult/ReturnVal/ReturnCode")
                            .InnerText);
            string retText =
                Resp.SelectSingleNode
                ("/submitDataResult/ReturnVal/ReturnText")
                .InnerText;

            if (0 != retCode)
            {
                doTryLog("wsclient.SubmitData, retCode = " + retCode.ToString(), LogSeverity.Error);
                throw new WSClientException(retCode, retText);
            }
            return Resp;
        }

        /// <summary>
        /// Hent en datapakke fra sikkerhedskopien på Centralserveren..
        /// </summary>
        /// <param name="XmlDataBlock">XML objekt indeholdende et requesttag med søgekrieterier for efterspurgt data.</param>
        /// <returns>Statusbeskeder fra Centralserveren når pakken er forespørgslen er gennemarbejdet</returns>
        /// <exception cref="WSClientException">I tilfælde af dårlig forbindelse til central serveren.</exception>
        public static XmlDocument retrieveData(XmlDocument XmlDataBlock)
        {
            // Same single-attempt pattern as submitData, sending a zipped query and reading the
            // code and text under the retrieveDataResult root.
            if (0 != ExtendedLog)
            {
                doTryLog("Start af retrieveData", LogSeverity.Info);
            }

            XmlDocument Resp = new XmlDocument();
            lock (sentinelWS)
            {
                // Zipping happens inside the exchange lock, so the lock is held for the
                // compression as well as the call.
                XmlDataBlock = Zip.ToZippedBase64Xml(XmlDataBlock, 10000);
                XmlNode x = sentinelWS.retrieveData(XmlDataBlock);
                if (0 != ExtendedLog)
                {
                    doTryLog("Exchange service har modtaget:\n" + XmlDataBlock.OuterXml + "\nResultatet var:\n" + x.OuterXml + "\n", LogSeverity.Info);
                }
                Resp.LoadXml(x.OuterXml);
                Resp = Zip.FromZippedBase64Xml(Resp);
            }
            // A nonzero code is turned into WSClientException; a missing node throws
            // NullReferenceException instead.
            int retCode =
                Int32.Parse(Resp.SelectSingleNode
                            ("/retrieveDataResult/ReturnVal/ReturnCode")
                            .InnerText);
            string retText =
                Resp.SelectSingleNode
                ("/retrieveDataResult/ReturnVal/ReturnText")
                .InnerText;

            if (0 != retCode)
            {
                doTryLog("wsclient.SubmitData, retCode = " + retCode.ToString(), LogSeverity.Error);
                throw new WSClientException(retCode, retText);
            }
            return Resp;
        }

        /// <summary>
        /// Forespørger om der er data til genskabelse på Centralserveren.
        /// </summary>
        /// <param name="ydernr">Ydernr.</param>
        /// <param name="kode">Genskabs kode.</param>
        /// <returns>Xml dokument med genskabsinfo.</returns>
        /// <exception cref="WSClientException">I tilfælde af dårlig forbindelse til central serveren.</exception>
        public static XmlDocument getRestoreDataPermission(string ydernr, string kode)
        {
            // Sends ydernr and kode to the restore proxy as plain arguments, with no zipping on
            // either side, and retries like getProjectStatus: up to maxcount attempts with
            // retryWait milliseconds between them and none after the last.
            doTryLog("WSClient.getRestoreDataPermission", LogSeverity.Info);
            int maxcount = Props.GetInt(Sentinel.Constants.RetryCommunicatePropName, Sentinel.Constants.defaultRetryCommunicate);
            int retryWait = Props.GetInt(Sentinel.Constants.RetryWaitCommunicatePropName, Sentinel.Constants.defaultRetryWaitCommunicate);
            int retCode = 0;
            string retText = "???";
            XmlDocument XmlStatusResp = new XmlDocument();

            int k = 0;
            do
            {
                try
                {
                    // Created before the call, so a failed attempt does not leave its partial
                    // reply in the document used by the next one.
                    XmlStatusResp = new XmlDocument();
                    lock (sentinelRestoreDataWS)
                    {
                        XmlNode x = sentinelRestoreDataWS.getRestoreDataPermission(ydernr, kode);
                        XmlStatusResp.LoadXml(x.OuterXml);
                    }
                    // A missing node or non-numeric code throws inside the try and counts as code
                    // -9, which is retried.
                    retCode = Int32.Parse(XmlStatusResp.SelectSingleNode(
                                        "/getRestoreDataPermissionResult/ReturnVal/ReturnCode").InnerText);
                    retText = XmlStatusResp.SelectSingleNode(
                                        "/getRestoreDataPermissionResult/ReturnVal/ReturnText").InnerText;
                }
                catch (Exception e)
                {
                    doTryLog("Exchange...getRestoreDataPermission.Exception-->" + e.Message, LogSeverity.Error);
                    retCode = -9;
                    retText = e.Message;
                }
                k++;
                if (0 != retCode && k < maxcount)
                {
                    doTryLog("getRestoreDataPermission: kommunikation med centralserver fejlede. Prøver igen om " + retryWait.ToString() + "ms.", LogSeverity.Info);
                    System.Threading.Thread.Sleep(retryWait);
                }
            } while (0 != retCode && k < maxcount);

            // Only a reply with ReturnCode 0 is returned; otherwise the last code and text from
            // the final attempt are thrown.
            if (0 != retCode)
            {
                doTryLog("getRestoreDataPermission: kommunikation med centralserver fejlede. Opgiver.", LogSeverity.Info);
                throw new WSClientException(retCode, retText);
            }
            return XmlStatusResp;
        }


        /// <summary>
        /// Returnerer status til Centralserver vedr. genskabelse af data.
        /// </summary>
        /// <param name="ydernr">Ydernr.</param>
        /// <param name="status">Statuskode.</param>
        /// <param name="statusText">Statuskommentar.</param>
        /// <returns>Xml med resultat i.f.m. kald.</returns>
        /// <exception cref="WSClientException">I tilfælde af dårlig forbindelse til central serveren.</exception>
        public static XmlDocument setRestoreDataStatus(string ydernr, int status, string statusText)
        {
            // The request is rebuilt on every attempt from these names and values, which
            // makeSimpleCommand pairs by position, so each retry sends a new but equal document.
            doTryLog("WSClient.setRestoreDataStatus: " + ydernr + " - " + status.ToString() + " - " + statusText, LogSeverity.Info);
            int maxcount = Props.GetInt(Sentinel.Constants.RetryCommunicatePropName, Sentinel.Constants.defaultRetryCommunicate);
            int retryWait = Props.GetInt(Sentinel.Constants.RetryWaitCommunicatePropName, Sentinel.Constants.defaultRetryWaitCommunicate);
            int retCode = 0;
            string retText = "???";
            XmlDocument XmlStatusResp = new XmlDocument();

            int k = 0;
            do
            {
                try
                {
                    // n and v must stay the same length and order, since Ydernummer pairs with
                    // ydernr, Status with status and StatusText with statusText.
                    string[] n = { "Ydernummer", "Status", "StatusText" };
                    object[] v = { ydernr, status, statusText };
                    XmlDocument XmlReq = Sentinel.ComUtil.makeSimpleCommand("setrestoredatastatus", n, v);
                    XmlStatusResp = new XmlDocument();
                    lock (sentinelRestoreDataWS)
                    {
                        // The restore proxy takes the XmlDocument as it is, with no zip wrapping
                        // and no unzip of the reply.
                        XmlNode x = sentinelRestoreDataWS.setRestoreDataStatus(XmlReq);
                        XmlStatusResp.LoadXml(x.OuterXml);
                    }
                    retCode = Int32.Parse(XmlStatusResp.SelectSingleNode(
                         "/submitDataResult/ReturnVal/ReturnCode").InnerText);
                    retText = XmlStatusResp.SelectSingleNode(
                         "/submitDataResult/ReturnVal/ReturnText").InnerText;
                }
                catch (Exception e)
                {
                    doTryLog("Exchange...setRestoreDataStatus.Exception-->" + e.Message, LogSeverity.Error);
                    retCode = -9;
                    retText = e.Message;
                }

                k++;
                if (0 != retCode && k < maxcount)
                {
                    doTryLog("setRestoreDataStatus: kommunikation med centralserver fejlede. Prøver igen om " + retryWait.ToString() + "ms.", LogSeverity.Info);
                    System.Threading.Thread.Sleep(retryWait);
                }
            } while (0 != retCode && k < maxcount);

            // Exhausted retries surface as WSClientException rather than a returned failure
            // document.
            if (0 != retCode)
            {
                doTryLog("setRestoreDataStatus: kommunikation med centralserver fejlede. Opgiver.", LogSeverity.Info);
                throw new WSClientException(retCode, retText);
            }
            return XmlStatusResp;


        }

        /// <summary>
        /// Beder Centralserveren om at klargøre data til genskabelse.
        /// </summary>
        /// <param name="ydernr">Ydernr.</param>
        /// <returns>Xml dokument med resultattekst.</returns>
        /// <exception cref="WSClientException">I tilfælde af dårlig forbindelse til central serveren.</exception>
        public static XmlDocument buildDataToRestore(string ydernr)
        {
            // Asks the restore service to prepare data for ydernr and retries with the same count
            // and pause settings as the other restore calls.
            doTryLog("WSClient.buildDataToRestore: " + ydernr, LogSeverity.Info);
            int maxcount = Props.GetInt(Sentinel.Constants.RetryCommunicatePropName, Sentinel.Constants.defaultRetryCommunicate);
            int retryWait = Props.GetInt(Sentinel.Constants.RetryWaitCommunicatePropName, Sentinel.Constants.defaultRetryWaitCommunicate);
            int retCode = 0;
            string retText = "???";
            XmlDocument XmlStatusResp = new XmlDocument();

            int k = 0;
            do
            {
                try
                {
                    // The new document is created inside the lock only after the call returns, so
                    // a call that throws leaves the previous attempt's document in XmlStatusResp;
                    // it is returned only on code 0, so that older content never reaches the
                    // caller.
                    lock (sentinelRestoreDataWS)
                    {
                        XmlNode x = sentinelRestoreDataWS.buildDataToRestore(ydernr);
                        XmlStatusResp = new XmlDocument();
                        XmlStatusResp.LoadXml(x.OuterXml);
                    }
                    retCode = Int32.Parse(XmlStatusResp.SelectSingleNode(
                                        "/buildDataToRestoreResult/ReturnVal/ReturnCode").InnerText);
                    retText = XmlStatusResp.SelectSingleNode(
                                        "/buildDataToRestoreResult/ReturnVal/ReturnText").InnerText;
                }
                catch (Exception e)
                {
                    doTryLog("Exchange...buildDataToRestore.Exception-->" + e.Message, LogSeverity.Error);
                    retCode = -9;
                    retText = e.Message;
                }
                k++;
                if (0 != retCode && k < maxcount)
                {
                    doTryLog("buildDataToRestore: kommunikation med centralserver fejlede. Prøver igen om " + retryWait.ToString() + "ms.", LogSeverity.Info);
                    System.Threading.Thread.Sleep(retryWait);
                }
            } while (0 != retCode && k < maxcount);

            // After maxcount failed attempts the last code and text are thrown.
            if (0 != retCode)
            {
                doTryLog("buildDataToRestore: kommunikation med centralserver fejlede. Opgiver.", LogSeverity.Info);
                throw new WSClientException(retCode, retText);
            }
            return XmlStatusResp;
        }

        /// <summary>
        /// Henter data til genskabelse fra Centralserveren.
        /// </summary>
        /// <param name="ydernr">Ydernr.</param>
        /// <param name="restoreDataId">Id og evt. filnavn på datafil som skal hentes.</param>
        /// <returns>true ved succes.</returns>
        /// <exception cref="WSClientException">I tilfælde af dårlig forbindelse til central serveren.</exception>
        public static bool getDataToRestore(string ydernr, string restoreDataId)
        {
            // Downloads the restore file in chunks and appends them to
            // restoreDataId_downloaded.zip in restoreDir. The offset pos starts at 0 and grows by
            // each chunk's length, and a zero-length chunk ends the download. Example: buf_size
            // 65536, with chunks of 65536, 65536, 18928 and then 0 bytes, leaves pos at 150000 and
            // returns true. Failures are logged and reported as false; no WSClientException is
            // thrown.
            doTryLog("WSClient.getDataToRestore: " + ydernr + " - " + restoreDataId, LogSeverity.Info);

            BinaryWriter resWriter = null;

            int buf_size = Props.GetInt(Sentinel.Constants.restoreDataBufSizePropName, Sentinel.Constants.defaultRestoreDataBufSize);
            // These restore settings are separate from the general retry settings, and maxcount
            // limits attempts per chunk, not for the whole download.
            int maxcount = Props.GetInt(Sentinel.Constants.restoreDataRetryCommunicatePropName, Sentinel.Constants.defaultRestoreDataRetryCommunicate);
            int retryWait = Props.GetInt(Sentinel.Constants.restoreDataRetryWaitCommunicatePropName, Sentinel.Constants.defaultRestoreDataRetryWaitCommunicate);
            string restoreDir = Props.GetStr(Sentinel.Constants.restoreDataDirNamePropName, Sentinel.Constants.defaultRestoreDataDir);

            // The directory named by restoreDataId is only cleared here; this method writes to the
            // _downloaded.zip file beside it in restoreDir.
            string restoreDataDir = Path.Combine(restoreDir, restoreDataId);
            string restoreDataDownloaded = Path.Combine(restoreDir, restoreDataId + "_downloaded.zip");

            try
            {
                int pos = 0;

                if (Directory.Exists(restoreDataDir))
                {
                    try
                    {
                        // A failed delete is logged as a warning and the download still goes
                        // ahead.
                        DivUtil.delSubtree(restoreDataDir);
                    }
                    catch (Exception ex)
                    {
                        doTryLog(ex.Message, LogSeverity.Warning);
                    }
                }

                if (!Directory.Exists(restoreDir))
                {
                    try
                    {
                        // If restoreDir cannot be created, the method gives up with false before
                        // any file is opened.
                        Directory.CreateDirectory(restoreDir);
                    }
                    catch (Exception ex)
                    {
                        doTryLog("getDataToRestore: " + ex.Message, LogSeverity.Error);
                        return false;
                    }
                }

                File.Delete(restoreDataDownloaded);   // in case of previous failing attempt
                // The writer owns the file stream; each return path after this point closes it,
                // either in the loop on a failed chunk, after the loop, or in the catch.
                resWriter = new BinaryWriter(File.Create(restoreDataDownloaded));
                if (resWriter == null)
                {
                    doTryLog("getDataToRestore: unexpected fout == null", LogSeverity.Error);
                    return false;
                }

                byte[] data;
                do
                {
                    // k restarts for each chunk, so retries spent on one chunk do not count
                    // against later chunks.
                    int k = 0;
                    do
                    {
                        try
                        {
                            k++;
                            lock (sentinelRestoreDataWS)
                            {
                                // Each call asks for buf_size bytes starting at pos; an exception
                                // is handled like a null reply and retried after retryWait
                                // milliseconds.
                                data = sentinelRestoreDataWS.getDataToRestore(ydernr, restoreDataId, pos, buf_size);
                            }
                        }
                        catch (Exception) { data = null; }
                        if (null == data && k < maxcount)
                        {
                            System.Threading.Thread.Sleep(retryWait);
                        }
                    } while (null == data && k < maxcount);

                    // Every attempt for this chunk failed, so the partial file is closed and left
                    // on disk, and the method returns false instead of throwing.
                    if (null == data)
                    {
                        doTryLog("getDataToRestore: Can not read new Sentinel. from = " + pos.ToString() + ", bufsize = " + buf_size.ToString() + ", k = " + k.ToString(), LogSeverity.Error);
                        if (resWriter != null)
                        {
                            resWriter.Close();
                        }
                        return false;
                    }
                    else if (1 < k)
                    {
                        // A chunk that needed more than one attempt is logged with its offset and
                        // attempt count.
                        doTryLog("getDataToRestore: Read succeeded of packet: from = " + pos.ToString() + ", bufsize = " + buf_size.ToString() + ", k = " + k.ToString(), LogSeverity.Info);
                    }

                    // A zero-length chunk writes nothing and ends the outer loop as the end of the
                    // data.
                    if (null != data && 0 != data.Length)
                    {
                        pos += data.Length;

                        if (resWriter != null)
                        {
                            resWriter.Write(data);
                        }
                        else
                        {
                            doTryLog("getDataToRestore: unexpected fout == null", LogSeverity.Error);
                        }
                    }
                } while (null != data && 0 != data.Length);

                // Reached only after the empty end chunk, so the closed file holds all pos bytes
                // that were received.
                resWriter.Close();
                resWriter = null;
            }
            catch (Exception ex)
            {
                // Any other error, such as a failed delete of the old file or a write failure,
                // closes the partial file and returns false.
                doTryLog("getDataToRestore error: " + ex.Message, LogSeverity.Error);
                if (resWriter != null)
                {
                    resWriter.Close();
                }
                return false;
            }
            // true means the whole file was received and closed at restoreDataDownloaded.
            return true;
        }
    }
}
