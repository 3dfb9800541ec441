using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.VALBEMEX.TestCases
{
    /// <summary>
    /// This attribute denotes that a test method belongs to a specific test case
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class RequirementRelatedTestMethodAttribute : Attribute
    {
        /// <summary>
        /// Every field is readonly, so an instance cannot change after the constructor chain
        /// finishes.
        /// </summary>
        private readonly string _testCaseTitle;
        private readonly int[] _requirementIds;
        private readonly TestCaseRequirementStatus _requirementStatus;
        private readonly TestStatus _testCaseStatus;
        /// <summary>
        /// This holds the parsed form of the testId string. Two attributes whose strings differ
        /// only in case or braces get equal values.
        /// </summary>
        private readonly Guid _testId;
        /// <summary>
        /// This keeps its default (ValidFrom.SW1) when a constructor path does not assign it. Both
        /// public constructors assign it, so it only matters for private chains.
        /// </summary>
        private readonly ValidFrom _validFrom;

        /// <summary>
        /// Constructs a new <see cref="RequirementRelatedTestMethodAttribute"/>
        /// </summary>
        /// <param name="testCaseTitle">The title of the test case</param>
        /// <param name="testId">The unique <see cref="Guid"/> of the test case</param>
        /// <param name="requirementStatus">Signifies whether the test case should be related to a requirement and if not the testcase will be linked to the test item </param>
        /// <param name="requirementIds">List of work item ids of the requirements that the test case validates, shall not be specified if requirementStatus is <see cref="TestCaseRequirementStatus.NoRequirementAvailable"/></param>
        /// <exception cref="ArgumentException">Both if requirementStatus is <see cref="TestCaseRequirementStatus.NoRequirementAvailable"/> and <paramref name="requirementIds"/> contain only integers above value '0' or if <paramref name="requirementStatus"/>  is not <see cref="TestCaseRequirementStatus.NoRequirementAvailable"/> and <paramref name="requirementIds"/> contains integers with 0 or lower values</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="requirementStatus"/> is not <see cref="TestCaseRequirementStatus.NoRequirementAvailable"/> and if <paramref name="requirementIds"/> is null</exception>
        private RequirementRelatedTestMethodAttribute(string testCaseTitle, string testId, TestCaseRequirementStatus requirementStatus, params int[] requirementIds)
        {
                        // Rule: NoRequirementAvailable means no ids at all. Any other status needs
                        // at least one id, and every id must be above 0.
                        if (requirementStatus == TestCaseRequirementStatus.NoRequirementAvailable)
            {
                // A null array and an empty array are both accepted here. Calling through params
                // with no ids gives an empty array.
                if ((requirementIds != null) && requirementIds.Any())
                {
                    throw new ArgumentException("No Requirment ids must be suppied for requirement status: " + TestCaseRequirementStatus.NoRequirementAvailable, "requirementIds");
                }
    
                // The ids stay null, not empty, so RequirementIds will throw for this status.
                _requirementIds = null;
            }
            else
            {
                if (requirementIds == null)
                {
                    throw new ArgumentNullException("requirementIds");
                }
    
                // The ids are copied so that later changes to the caller's array cannot bypass the
                // checks below.
                _requirementIds = requirementIds.ToArray();
                if (!_requirementIds.Any())
                {
                    // An empty list is reported as ArgumentNullException, the same as null, so
                    // callers catching by type see both cases alike.
                    throw new ArgumentNullException("requirementIds");
                }
    
                foreach (var requirementId in _requirementIds)
                {
                    // For example, { 12, 0 } fails on 0, and the message names the first bad id
                    // found.
                    if (requirementId <= 0)
                    {
                        throw new ArgumentException("Requirment id is not valid for the given requirement status: " + requirementId, "requirementIds");
                    }
                }
            }
    
            // The Guid is parsed only after the id checks pass. A null testId throws
            // ArgumentNullException, and a malformed one throws FormatException, not
            // ArgumentException.
            _testId = new Guid(testId);
            _testCaseTitle = testCaseTitle;
            _requirementStatus = requirementStatus;
        }
    
        /// <summary>
        /// Constructs a new <see cref="RequirementRelatedTestMethodAttribute"/>
        /// </summary>
        /// <param name="testCaseTitle">The title of the test case</param>
        /// <param name="testId">The unique <see cref="Guid"/> of the test case</param>
        /// <param name="requirementIds">List of work item ids of the requirements that the test case validates, shall not be specified if requirementStatus is <see cref="TestCaseRequirementStatus.NoRequirementAvailable"/></param>
        /// <exception cref="ArgumentException">Both if requirementStatus is <see cref="TestCaseRequirementStatus.NoRequirementAvailable"/> and <paramref name="requirementIds"/> contain only integers above value '0' or if <paramref name="requirementIds"/> contains integers with 0 or lower values</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="requirementIds"/> is null</exception>
        private RequirementRelatedTestMethodAttribute(string testCaseTitle, string testId, params int[] requirementIds)
            : this(testCaseTitle, testId, TestCaseRequirementStatus.RequirementAvailable, requirementIds)
        {
        }

        /// <summary>
        /// Constructs a new <see cref="RequirementRelatedTestMethodAttribute"/>
        /// </summary>
        /// <param name="testCaseTitle">The title of the test case</param>
        /// <param name="testId">The unique <see cref="Guid"/> of the test case</param>
        /// <param name="testCaseStatus">Defines the status of the test case</param>
        /// <param name="requirementIds">List of work item ids of the requirements that the test case validates, shall not be specified if requirementStatus is <see cref="TestCaseRequirementStatus.NoRequirementAvailable"/></param>
        /// <exception cref="ArgumentException">Both if requirementStatus is <see cref="TestCaseRequirementStatus.NoRequirementAvailable"/> and <paramref name="requirementIds"/> contain only integers above value '0' or if <paramref name="requirementIds"/> contains integers with 0 or lower values</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="requirementIds"/> is null</exception>
        private RequirementRelatedTestMethodAttribute(string testCaseTitle, string testId, TestStatus testCaseStatus, params int[] requirementIds)
            :this(testCaseTitle, testId, requirementIds)
        {
            // This runs after the chained constructor, so if validation fails there, no status is
            // ever set.
            _testCaseStatus = testCaseStatus;
        }

        /// <summary>
        /// Constructs a new <see cref="RequirementRelatedTestMethodAttribute"/>
        /// </summary>
        /// <param name="testCaseTitle">The title of the test case</param>
        /// <param name="testId">The unique <see cref="Guid"/> of the test case</param>
        /// <param name="testCaseStatus">Defines the status of the test case</param>
        /// <param name="validFrom">The tool version the test case is valid from</param>
        /// <param name="requirementIds">List of work item ids of the requirements that the test case validates, shall not be specified if requirementStatus is <see cref="TestCaseRequirementStatus.NoRequirementAvailable"/></param>
        /// <exception cref="ArgumentException">Both if requirementStatus is <see cref="TestCaseRequirementStatus.NoRequirementAvailable"/> and <paramref name="requirementIds"/> contain only integers above value '0' or if <paramref name="requirementIds"/> contains integers with 0 or lower values</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="requirementIds"/> is null</exception>
        public RequirementRelatedTestMethodAttribute(string testCaseTitle, string testId, TestStatus testCaseStatus, ValidFrom validFrom, params int[] requirementIds)
            : this(testCaseTitle, testId, testCaseStatus, requirementIds)
        {
            // The array overload always calls with RequirementAvailable, so through the public API
            // an empty or null id list always throws.
            _validFrom = validFrom;
        }

        /// <summary>
        /// Constructs a new <see cref="RequirementRelatedTestMethodAttribute"/>
        /// </summary>
        /// <param name="testCaseTitle">The title of the test case</param>
        /// <param name="testId">The unique <see cref="Guid"/> of the test case</param>
        /// <param name="requirementStatus">Explains whether the test case should be 
        /// related to a requirement and if not the testcase will be linked to the test item</param>
        /// <param name="requirementId">The work item id of the requirement that the test case validates</param>
        /// <exception cref="ArgumentException">If <paramref name="requirementStatus"/> is <see cref="TestCaseRequirementStatus.NoRequirementAvailable"/> and <paramref name="requirementId"/> is above 0 or if <paramref name="requirementStatus"/> is <see cref="TestCaseRequirementStatus.RequirementAvailable"/> and <paramref name="requirementId"/> is 0 or below, 0 is not a valid requirement id</exception>
        private RequirementRelatedTestMethodAttribute(string testCaseTitle, string testId, TestCaseRequirementStatus requirementStatus, int requirementId)
        {
            // This rejects NoRequirementAvailable with an id above 0, and any status value outside
            // the two defined members. For example, (NoRequirementAvailable, 5) throws, and
            // (NoRequirementAvailable, 0) passes.
            if (requirementStatus != TestCaseRequirementStatus.RequirementAvailable && (requirementStatus != TestCaseRequirementStatus.NoRequirementAvailable || requirementId > 0))
            {
                throw new ArgumentException("Requirment id is not valid for the given requirement status", "requirementId");
            }

            // This rejects RequirementAvailable with an id of 0 or below, and any undefined status
            // value. For example, (RequirementAvailable, 0) throws.
            if (requirementStatus != TestCaseRequirementStatus.NoRequirementAvailable && (requirementStatus != TestCaseRequirementStatus.RequirementAvailable || requirementId <= 0))
            {
                throw new ArgumentException("Requirment id is not valid for the given requirement status", "requirementId");
            }

            _testId = new Guid(testId);
            _testCaseTitle = testCaseTitle;
            _requirementStatus = requirementStatus;

            if (_requirementStatus == TestCaseRequirementStatus.RequirementAvailable)
            {
                // A single id is wrapped so that RequirementIds has the same shape as in the array
                // constructors.
                _requirementIds = new int[] { requirementId }; 
            }
            else
            {
                _requirementIds = null;
            }
        }

        /// <summary>
        /// Constructs a new <see cref="RequirementRelatedTestMethodAttribute"/>
        /// </summary>
        /// <param name="testCaseTitle">The title of the test case</param>
        /// <param name="testId">The unique <see cref="Guid"/> of the test case</param>
        /// <param name="requirementId">The work item id of the requirement that the test case validates, a value above 0 for <see cref="TestCaseRequirementStatus.RequirementAvailable"/> otherwise use a value of 0 or lower. If value of 0 or lower used then the testcase will be linked to the test item </param>
        /// <exception cref="ArgumentException">If <paramref name="requirementId"/> is 0 or below, 0 is not a valid requirement id</exception>
        private RequirementRelatedTestMethodAttribute(string testCaseTitle, string testId, int requirementId)
            :this(testCaseTitle, testId, TestCaseRequirementStatus.RequirementAvailable, requirementId)
        {
        }

        /// <summary>
        /// Constructs a new <see cref="RequirementRelatedTestMethodAttribute"/>
        /// </summary>
        /// <param name="testCaseTitle">The title of the test case</param>
        /// <param name="testId">The unique <see cref="Guid"/> of the test case</param>
        /// <param name="requirementId">The work item id of the requirement that the test case validates, a value above 0 for <see cref="TestCaseRequirementStatus.RequirementAvailable"/> otherwise use a value of 0 or lower. If value of 0 or lower used then the testcase will be linked to the test item </param>
        /// <param name="testCaseStatus">Defines the status of the test case</param>
        /// <exception cref="ArgumentException">If <paramref name="requirementId"/> is 0 or below, 0 is not a valid requirement id</exception>
        private RequirementRelatedTestMethodAttribute(string testCaseTitle, string testId, int requirementId, TestStatus testCaseStatus)
            : this(testCaseTitle, testId, requirementId)
        {
            // The single-id chain always passes RequirementAvailable, so from the public
            // constructor a requirementId of 0 or below throws instead of linking to the test
            // item.
            _testCaseStatus = testCaseStatus;
        }

        /// <summary>
        /// Constructs a new <see cref="RequirementRelatedTestMethodAttribute"/>
        /// </summary>
        /// <param name="testCaseTitle">The title of the test case</param>
        /// <param name="testId">The unique <see cref="Guid"/> of the test case</param>
        /// <param name="requirementId">The work item id of the requirement that the test case validates, a value above 0 for <see cref="TestCaseRequirementStatus.RequirementAvailable"/> otherwise use a value of 0 or lower. If value of 0 or lower used then the testcase will be linked to the test item </param>
        /// <param name="testCaseStatus">Defines the status of the test case</param>
        /// <param name="validFrom">The tool version the test case is valid from</param>
        /// <exception cref="ArgumentException">If <paramref name="requirementId"/> is 0 or below, 0 is not a valid requirement id</exception>
        public RequirementRelatedTestMethodAttribute(string testCaseTitle, string testId, int requirementId, TestStatus testCaseStatus, ValidFrom validFrom)
            : this(testCaseTitle, testId, requirementId, testCaseStatus)
        {
            _validFrom = validFrom;
        }

        /// <summary>
        /// Gets the title of the test case
        /// </summary>
        public string TestCaseTitle
        {
            get { return _testCaseTitle; }
        }

        /// <summary>
        /// Gets the unique identifier of the test case
        /// </summary>
        public Guid TestId
        {
            get { return _testId; }
        }

        /// <summary>
        /// Gets whether the test case should be related to a requirement and if not the testcase will be linked to the test item
        /// </summary>
        public TestCaseRequirementStatus RequirementStatus
        {
            get { return _requirementStatus; }
        }

        /// <summary>
        /// List of work item ids of the requirements that the test case validates
        /// </summary>
        public IEnumerable<int> RequirementIds
        {
            // This throws ArgumentNullException when the status is NoRequirementAvailable, because
            // the backing array is null in that case.
            get { return _requirementIds.AsEnumerable(); }
        }

        /// <summary>
        /// Gets the test case status
        /// </summary>
        public TestStatus TestCaseStatus
        {
            get { return _testCaseStatus; }
        }

        /// <summary>
        /// Gets the tool version the test case is valid from
        /// </summary>
        public ValidFrom ValidFrom
        {
            get { return _validFrom; }
        }
    }
}
