/*
 * Loads an encrypted archive file into in-memory lists of device records and then rebuilds the
 * object links between them. LoadArchive reads the file as text, decrypts it with Blowfish in CBC
 * mode, deserializes the JSON into a second DataProArchive, clears this instance's lists and
 * copies every item across. The Populate methods run only after all lists are filled, because each
 * one matches foreign-key IDs against other lists with FirstOrDefault, and a lookup into an
 * unfilled list would give null. Progress is reported in four steps, and a completion report
 * follows whether or not loading failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using SelvaRa.Library;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Progress;
using SelvaRa.Library.Security;
using SelvaRa.Localization;
using SelvaRa.Objects.DataPro;

namespace SelvaRa.Services.DataAccess.Archive
{
    /// <summary>
    /// Every list is a data member, so the serialized form carries one array per property, and
    /// LoadArchive deserializes the archive file into this same type.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DataProArchive
    {

        #region Constructors

        /// <summary>
        /// Starts with empty lists so callers can add to or enumerate any property without null
        /// checks.
        /// </summary>
        public DataProArchive()
        {
            Initialize();
        }

        #endregion

        #region Properties

        [DataMember]
        public List<ApplicationErrorEvent> ApplicationErrorEvents { get; set; }

        [DataMember]
        public List<Audit> Audits { get; set; }

        [DataMember]
        public List<DeviceErrorEvent> DeviceErrorEvents { get; set; }

        [DataMember]
        public List<RunStackProtocol> RunStackProtocols { get; set; }

        /// <summary>
        /// Holds the same record type as RunStackProtocols; LoadArchive reads stacks from the
        /// archive's RunStacks list and places them in RunStackProtocols, which is the list the
        /// linking step walks.
        /// </summary>
        [DataMember]
        public List<RunStackProtocol> RunStacks { get; set; }

        [DataMember]
        public List<RunProtocol> RunProtocols { get; set; }

        [DataMember]
        public List<RunVial> RunVials { get; set; }

        [DataMember]
        public List<RunVialResult> RunVialResults { get; set; }

        [DataMember]
        public List<Signature> Signatures { get; set; }

        [DataMember]
        public List<SystemResult> SystemResults { get; set; }

        [DataMember]
        public List<SystemResultItem> SystemResultItems { get; set; }

        [DataMember]
        public List<User> Users { get; set; }

        [DataMember]
        public List<Protocol> Protocols { get; set; }


        #endregion

        #region Methods

        /// <summary>
        /// Replaces every list with a new empty one; LoadArchive calls it before copying so records
        /// from a previous load are dropped rather than added to.
        /// </summary>
        private void Initialize()
        {
            ApplicationErrorEvents = new List<ApplicationErrorEvent>();
            Audits = new List<Audit>();
            DeviceErrorEvents = new List<DeviceErrorEvent>();
            RunStackProtocols = new List<RunStackProtocol>();
            RunStacks = new List<RunStackProtocol>();
            RunProtocols = new List<RunProtocol>();
            RunVials = new List<RunVial>();
            RunVialResults = new List<RunVialResult>();
            Signatures = new List<Signature>();
            SystemResults = new List<SystemResult>();
            SystemResultItems = new List<SystemResultItem>();
            Users = new List<User>();
            Protocols = new List<Protocol>();
        }

        /// <summary>
        /// Returns false for a blank path or when any step throws, and true otherwise, including
        /// when deserialization yields null, in which case the current lists are left as they were.
        /// Exceptions are logged only when logExceptions is true.
        /// </summary>
        public bool LoadArchive(string archivePath, IProgress<ProgressData> progress = null, bool logExceptions = true)
        {
            var success = true;
            if (string.IsNullOrWhiteSpace(archivePath))
            {
                return false;
            }

            try
            {
                // This first report sets the step count to 4, matching steps 0 to 3 reported
                // below.
                progress?.Report(new ProgressData(0, null, DsResources.Progress_DecryptingFile, 4));

                var crypto = new BlowFish("ARCHIVE_KEY_PLACEHOLDER");
                // The whole file is read as one string, and its decrypted form is the JSON text
                // passed to the deserializer.
                var encryptedText = System.IO.File.ReadAllText(archivePath);
                var json = crypto.Decrypt_CBC(encryptedText);

                progress?.Report(new ProgressData(1, DsResources.Progress_Deserializing));
                var archive = JsonSerializer.DeserializeFromJSON<DataProArchive>(json, Encoding.UTF8);

                if (archive != null)
                {
                    // Clearing happens only after decryption and deserialization succeed, so an
                    // unreadable file leaves earlier data in place; a throw during the copy loops,
                    // such as from a null list in the deserialized archive, leaves the lists
                    // partly filled and the method returning false.
                    Initialize();
                    progress?.Report(new ProgressData(2, string.Format(DsResources.Progress_ImportingDeviceRecords, "DataPro2")));

                    foreach (var item in archive.ApplicationErrorEvents)
                    {
                        ApplicationErrorEvents.Add(item);
                    }
                    foreach (var item in archive.Audits)
                    {
                        Audits.Add(item);
                    }
                    foreach (var item in archive.DeviceErrorEvents)
                    {
                        DeviceErrorEvents.Add(item);
                    }
                    foreach (var item in archive.Protocols)
                    {
                        Protocols.Add(item);
                    }
                    // Stacks come from the archive's RunStacks list, not from its
                    // RunStackProtocols list.
                    foreach (var item in archive.RunStacks)
                    {
                        RunStackProtocols.Add(item);
                    }
                    foreach (var item in archive.RunProtocols)
                    {
                        RunProtocols.Add(item);
                    }
                    foreach (var item in archive.RunVialResults)
                    {
                        RunVialResults.Add(item);
                    }
                    foreach (var item in archive.RunVials)
                    {
                        RunVials.Add(item);
                    }
                    foreach (var item in archive.Signatures)
                    {
                        Signatures.Add(item);
                    }
                    foreach (var item in archive.SystemResultItems)
                    {
                        SystemResultItems.Add(item);
                    }
                    foreach (var item in archive.SystemResults)
                    {
                        SystemResults.Add(item);
                    }
                    foreach (var item in archive.Users)
                    {
                        Users.Add(item);
                    }

                    // The linking calls below only set references between objects already copied,
                    // and none reads a link another sets, so their order among themselves does not
                    // change the outcome; they must follow the copy loops.
                    progress?.Report(new ProgressData(3, string.Format(DsResources.Progress_LinkingDeviceRecords, "DataPro2")));
                    // Populate navigation objects based on foreign keys
                    PopulateAuditNavigation();
                    PopulateDeviceErrorEventNavigation();
                    PopulateSignatureNavigation();
                    PopulateRunStackNavigation();
                    PopulateRunProtocolNavigation();
                }
            }
            catch (Exception ex)
            {
                success = false;
                if (logExceptions)
                {
                    Log.Error(this, "Error loading archive file", ex);
                }
            }

            // Sent on success, failure and a null archive alike, so a progress display always
            // receives its end.
            progress?.Report(ProgressData.ProgressComplete);

            return success;
        }

        /// <summary>
        /// Links each audit to the signature with the same Signature_ID; an audit with no match
        /// gets null.
        /// </summary>
        private void PopulateAuditNavigation()
        {
            foreach (var audit in Audits)
            {
                audit.Signature = Signatures.FirstOrDefault(p => p.Signature_ID == audit.Signature_ID);
            }
        }

        private void PopulateDeviceErrorEventNavigation()
        {
            foreach (var dee in DeviceErrorEvents)
            {
                // AcknowledgedBy is matched against User_ID; with no matching user, User becomes
                // null.
                dee.User = Users.FirstOrDefault(p => p.User_ID == dee.AcknowledgedBy);
            }
        }

        private void PopulateSignatureNavigation()
        {
            foreach (var signature in Signatures)
            {
                signature.User = Users.FirstOrDefault(p => p.User_ID == signature.SignedBy);
            }
        }

        /// <summary>
        /// Fills each stack's RunProtocols with the run protocols whose RunStack_ID equals the
        /// stack's RunStackProtocol_ID and links each protocol back to its stack. Each stack scans
        /// the full RunProtocols list, so the cost grows with stacks times protocols.
        /// </summary>
        private void PopulateRunStackNavigation()
        {
            foreach (var stack in RunStackProtocols)
            {
                if (stack.RunProtocols == null)
                {
                    stack.RunProtocols = new HashSet<RunProtocol>();
                }

                // Protocols are added in ascending StackIndex; for stack 7 with members at
                // StackIndex 2, 0 and 1, the adds run 0, 1, 2.
                foreach (var protocol in RunProtocols.Where(p => p.RunStack_ID == stack.RunStackProtocol_ID).OrderBy(p => p.StackIndex))
                {
                    stack.RunProtocols.Add(protocol);
                    protocol.RunStackProtocol = stack;     // Set the navigation in the run protocol.
                }

                // User is resolved from StartedBy and User1 from StoppedBy, while StackSignature
                // is matched as a Signature_ID.
                stack.User = Users.FirstOrDefault(p => p.User_ID == stack.StartedBy);
                stack.User1 = Users.FirstOrDefault(p => p.User_ID == stack.StoppedBy);
                stack.Signature = Signatures.FirstOrDefault(p => p.Signature_ID == stack.StackSignature);
            }
        }

        /// <summary>
        /// For each run protocol, attaches its vials and each vial's results, its signatures, its
        /// system results with their items, its starting and stopping users and its protocol, then
        /// trims its text fields.
        /// </summary>
        private void PopulateRunProtocolNavigation()
        {
            foreach (var runProtocol in RunProtocols)
            {
                if (runProtocol.RunVials == null)
                {
                    runProtocol.RunVials = new HashSet<RunVial>();
                }

                // Vials match by RunProtocol_ID and results match each vial by RunVial_ID, forming
                // a tree of protocol, vial and result, with each vial also pointing back to its
                // protocol.
                foreach (var runVial in RunVials.Where(p => p.RunProtocol_ID == runProtocol.RunProtocol_ID))
                {
                    runProtocol.RunVials.Add(runVial);
                    runVial.RunProtocol = runProtocol;      // Set the parent protocol object for the vial
                    foreach (var vialResult in RunVialResults.Where(rvr => rvr.RunVial_ID == runVial.RunVial_ID))
                    {
                        // The result set is created only when at least one result matches, so a
                        // vial with no results keeps the RunVialResults value it came with, which
                        // may be null.
                        if (runVial.RunVialResults == null)
                        {
                            runVial.RunVialResults = new HashSet<RunVialResult>();
                        }
                        runVial.RunVialResults.Add(vialResult);
                    }
                }

                // Unlike vial results, Signatures and SystemResults are created before matching,
                // so they are non-null after this method even when nothing matches.
                if (runProtocol.Signatures == null)
                {
                    runProtocol.Signatures = new HashSet<Signature>();
                }
                foreach (var signature in Signatures.Where(p => p.RunProtocolID == runProtocol.RunProtocol_ID))
                {
                    if (runProtocol.Signatures == null)
                    {
                        runProtocol.Signatures = new HashSet<Signature>();
                    }
                    runProtocol.Signatures.Add(signature);
                }

                if (runProtocol.SystemResults == null)
                {
                    runProtocol.SystemResults = new HashSet<SystemResult>();
                }
                foreach (var systemResult in SystemResults.Where(p => p.RunProtocol_ID == runProtocol.RunProtocol_ID))
                {
                    if (runProtocol.SystemResults == null)
                    {
                        runProtocol.SystemResults = new HashSet<SystemResult>();
                    }

                    runProtocol.SystemResults.Add(systemResult);
                    // Items attach to their system result by SystemResult_ID; as with vial
                    // results, the items set is created only when an item matches.
                    foreach (var systemResultItem in SystemResultItems.Where(sri => sri.SystemResult_ID == systemResult.SystemResult_ID))
                    {
                        if (systemResult.SystemResultItems == null)
                        {
                            systemResult.SystemResultItems = new HashSet<SystemResultItem>();
                        }

                        systemResult.SystemResultItems.Add(systemResultItem);
                    }
                }

                runProtocol.StartedByUser = Users.FirstOrDefault(p => p.User_ID == runProtocol.StartedBy);
                runProtocol.StoppedByUser = Users.FirstOrDefault(p => p.User_ID == runProtocol.StoppedBy);
                runProtocol.Protocol = Protocols.FirstOrDefault(p => p.Protocol_ID == runProtocol.Protocol_ID);
                if (runProtocol.Protocol != null)  // Set the array to empty as it may be unused
                {
                    // A protocol shared by several run protocols gets this reset once per run
                    // protocol; its Vials set is not filled anywhere in this class.
                    runProtocol.Protocol.Vials = new HashSet<Vial>();
                }

                // Null-conditional trims keep null fields null and strip surrounding whitespace
                // otherwise, so " ABC " becomes "ABC".
                runProtocol.AnalyzerSerialNumber = runProtocol.AnalyzerSerialNumber?.Trim();
                runProtocol.AnalyzerType = runProtocol.AnalyzerType?.Trim();
                runProtocol.AnalyzerModel = runProtocol.AnalyzerModel?.Trim();
                runProtocol.ProtocolName = runProtocol.ProtocolName?.Trim();
            }
        }

        #endregion
    }
}
