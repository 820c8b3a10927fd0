/*
 * Answers automation queries about the running Unity scene. Query looks at the request type and
 * picks a finder: by name, tag, type, a registered extended handler, a targeted type or name
 * lookup, or a GUID. Most paths then pass the GameObjects or extended results through
 * BuildQueryResults, which makes one QueryResult per object with its visibility, screen position,
 * hierarchy string and requested member values. Extended handlers live in a dictionary keyed by
 * name, so a handler must be registered before an Extended query can reach it. The ByType path
 * skips the GameObject pipeline and returns one serialized value, and Logs returns the engine's
 * own log text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JaldeLia.TestingAutomation.Queries.Extended;
using PirateKings.Assets.UnityTestingAutomation.Queries;
using UnityEngine;
using JellyTools;


namespace JaldeLia.TestingAutomation.Queries {
    public class QueryEngine {
        private AutomationLog _log;
        /// <summary>
        /// ReadMembers uses this getter to resolve each requested member on the named component.
        /// </summary>
        public readonly ComponentPropertyGetter _propertyGetter = new ComponentPropertyGetter();
        /// <summary>
        /// Keys are handler names, and QueryExtended matches them against the query string exactly.
        /// </summary>
        private readonly Dictionary<string, ExtendedQueryHandler> _extendedQueryHandlers
            = new Dictionary<string, ExtendedQueryHandler>();

        public QueryEngine () {
            _log = new AutomationLog();
        }

        /// <summary>
        /// The indexer assignment means a second handler with the same Name replaces the first
        /// instead of throwing.
        /// </summary>
        public void RegisterExtendedQueryHandler (ExtendedQueryHandler handler) {
            _extendedQueryHandlers[handler.Name] = handler;
        }

        /// <summary>
        /// Every branch returns a response, and an unrecognised type gives an empty results array
        /// rather than null. MemberComponentName and ReadMembers are only used after objects are
        /// found, except in ByType, where ReadMembers is the lookup path itself.
        /// </summary>
        public QueryResponse Query (QueryRequest queryRequest) {
            switch (queryRequest.QueryType) {
                case QueryType.ByShorName:
                    var gameObjects = QueryObjectsByName(queryRequest.QueryString);
                    var results = BuildQueryResults(gameObjects, queryRequest.MemberComponentName, queryRequest.ReadMembers);
                    return new QueryResponse(results);

                case QueryType.ByType:
                    var queryResults = QueryByType(queryRequest);
                    return new QueryResponse(queryResults);

                case QueryType.ByTag:
                    var gameObjectsByTag = QueryObjectsByTag(queryRequest.QueryString);
                    var resultsByTag = BuildQueryResults(gameObjectsByTag, queryRequest.MemberComponentName, queryRequest.ReadMembers);
                    return new QueryResponse(resultsByTag);

                case QueryType.Extended:
                    var extendedQueryResults = QueryExtended(queryRequest.QueryString);
                    var extendedResults = BuildQueryResults(extendedQueryResults, queryRequest.MemberComponentName, queryRequest.ReadMembers);
                    return new QueryResponse(extendedResults);

                case QueryType.TargetedByType:
                    var queryTargeted = QueryTargetedByType(queryRequest.QueryString, queryRequest.ExtraDataRequests);
                    var resultsTargeted = BuildQueryResults(queryTargeted, queryRequest.MemberComponentName, queryRequest.ReadMembers);
                    return new QueryResponse(resultsTargeted);

                case QueryType.TargetedByName:
                    var targetedByName = QueryTargetedByName(queryRequest.QueryString, queryRequest.ExtraDataRequests);
                    var targettedByNameResults = BuildQueryResults(targetedByName, queryRequest.MemberComponentName, queryRequest.ReadMembers);
                    return new QueryResponse(targettedByNameResults);

                case QueryType.Logs:
                    var resultsLogs = GetQueryLogResults();
                    return new QueryResponse(resultsLogs);

                case QueryType.ByGuid:
                    var queryTargetedGuid = QueryTargetedGUID(queryRequest.QueryString);
                    var resultsTargetedGUID = BuildQueryResults(queryTargetedGuid, queryRequest.MemberComponentName, queryRequest.ReadMembers);
                    return new QueryResponse(resultsTargetedGUID);

                default:
                    return new QueryResponse(new QueryResult[0]);
            }
        }

        /// <summary>
        /// ReadMembers is treated as a path, and its last element becomes both the member key and
        /// the ShortName. For example, {"Player", "Stats", "Gold"} gives one result keyed "Gold"
        /// that holds the serialized value. The array must be non-null and non-empty, because the
        /// last-element index is Length - 1.
        /// </summary>
        private QueryResult[] QueryByType (QueryRequest queryRequest) {
            var propertyOrFieldValue = QueryObjectByType(queryRequest.ReadMembers);
            var queryResultMember = queryRequest.ReadMembers[queryRequest.ReadMembers.Length - 1];
            var queryResultMembers = new Dictionary<string, string>();
            var serializedValue = JsonUtil.Serialize(propertyOrFieldValue);
            queryResultMembers.Add(queryResultMember, serializedValue);
            var queryResult = new QueryResult() {
                ShortName = queryResultMember,
                ScreenPosition = null,
                FullName = string.Empty,
                Tag = string.Empty,
                Visibile = false,
                Members = queryResultMembers
            };
            return new[] { queryResult };
        }

        /// <summary>
        /// The screen rectangle is built once per call and shared by every object's visibility
        /// check.
        /// </summary>
        private QueryResult[] BuildQueryResults (GameObject[] gameObjectResults, string memberComponentName, string[] readMembers) {
            var queryResults = new QueryResult[gameObjectResults.Length];
            var screenRect = new Rect(0, 0, Screen.width, Screen.height);
            for (int i = 0; i < gameObjectResults.Length; i++) {
                var gameObject = gameObjectResults[i];
                queryResults[i] = BuildQueryResult(gameObject, memberComponentName, readMembers, screenRect);
            }
            return queryResults;
        }

        /// <summary>
        /// AdditionalData is written after the members are read, so an entry with the same key as a
        /// read member overwrites that member's value.
        /// </summary>
        private QueryResult[] BuildQueryResults (ExtendedQueryResult[] extendedResults, string memberComponentName, string[] readMembers) {
            var queryResults = new QueryResult[extendedResults.Length];
            var screenRect = new Rect(0, 0, Screen.width, Screen.height);
            for (var i = 0; i < extendedResults.Length; i++) {
                var gameObject = extendedResults[i].GameObject;
                queryResults[i] = BuildQueryResult(gameObject, memberComponentName, readMembers, screenRect);

                foreach (var data in extendedResults[i].AdditionalData) {
                    queryResults[i].Members[data.Key] = data.Value;
                }
            }
            return queryResults;
        }

        /// <summary>
        /// The visibility check and the screen position are computed separately, so an object can
        /// report a screen position even when Visibile is false.
        /// </summary>
        private QueryResult BuildQueryResult (GameObject gameObject, string memberComponentName, string[] readMembers, Rect screenRect) {
            var isGameObjectVisible = CheckIfVisible(gameObject, screenRect);
            var hierarchyString = gameObject.GetHierarchyString();
            var name = gameObject.name;
            var members = ReadMembers(readMembers, gameObject, memberComponentName);
            return new QueryResult() {
                ShortName = name,
                ScreenPosition = GetScreenPosition(gameObject),
                FullName = hierarchyString,
                Tag = gameObject.tag,
                Visibile = isGameObjectVisible,
                Members = members
            };
        }

        /// <summary>
        /// Checks run in a fixed order: the object's own active flag, then a Renderer, then a
        /// RectTransform, then the plain Transform. Only activeSelf is tested, so the object's own
        /// flag is the only active state that matters here. Any object with no Renderer and no
        /// RectTransform reaches the Transform branch.
        /// </summary>
        private bool CheckIfVisible (GameObject gameObject, Rect screenRect) {
            if (!gameObject.activeSelf) {
                return false;
            }

            var renderer = gameObject.GetComponent<Renderer>();
            if (renderer != null) {
                return CheckIf3DObjectIsVisible(renderer);
            }

            var rectTransform = gameObject.GetComponent<RectTransform>();
            if (rectTransform != null) {
                return CheckIfUIElementIsVisible(rectTransform, screenRect);
            }

            var transform = gameObject.GetComponent<Transform>();
            if (transform != null) {
                return CheckIfElementIsVisible(transform, screenRect);
            }

            return false;
        }

        /// <summary>
        /// Without a parent Canvas the element counts as not visible. Otherwise its pivot position
        /// is projected through the canvas's world camera and tested against the screen rectangle.
        /// </summary>
        private bool CheckIfElementIsVisible (Transform transform, Rect screenRect) {
            var canvas = transform.GetComponentInParent<Canvas>();
            if (canvas == null) {
                return false;
            }
            var camera = canvas.worldCamera;
            var screenPoint = camera.WorldToScreenPoint(transform.position);

            return screenRect.Contains(screenPoint);
        }

        /// <summary>
        /// This uses Unity's renderer.isVisible flag.
        /// </summary>
        private bool CheckIf3DObjectIsVisible (Renderer renderer) {
            return renderer.isVisible;
        }

        /// <summary>
        /// The element counts as visible if any one of its four world corners lands on screen. For
        /// example, corners at x = -10 and x = 20 on a 1920-wide screen give true, because the
        /// second corner is inside. On a ScreenSpaceOverlay canvas the corners are already in
        /// screen pixels, so no camera conversion is done.
        /// </summary>
        private bool CheckIfUIElementIsVisible (RectTransform rectTransform, Rect screenRect) {
            var children = new Vector3[4];
            rectTransform.GetWorldCorners(children);

            var canvas = rectTransform.GetComponentInParent<Canvas>();
            var camera = canvas.worldCamera;

            foreach (var child in children) {
                var screenPoint = canvas.renderMode == RenderMode.ScreenSpaceOverlay
                    ? child
                    : camera.WorldToScreenPoint(child);

                if (screenRect.Contains(screenPoint)) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The result is null when FindScreenPosition has no value. The cast to int truncates
        /// toward zero, so (12.7, 300.2) becomes [12, 300].
        /// </summary>
        private int[] GetScreenPosition (GameObject gameObject) {
            var screenPosition = gameObject.FindScreenPosition();

            if (!screenPosition.HasValue) {
                return null;
            }

            var x = (int)screenPosition.Value.x;
            var y = (int)screenPosition.Value.y;

            return new[] { x, y };
        }

        /// <summary>
        /// Null member names give an empty dictionary. Members whose value resolves to null are
        /// skipped, so they are missing from the result instead of holding an empty string. A UI
        /// Text gives its displayed text, an ICollection gives a comma-joined list, and anything
        /// else gives ToString().
        /// </summary>
        private Dictionary<string, string> ReadMembers (string[] memberNames, GameObject gameObject, string componentName) {
            if (memberNames == null) {
                return new Dictionary<string, string>();
            }

            var members = new Dictionary<string, string>();

            foreach (var memberName in memberNames) {
                var memberValue = _propertyGetter.GetComponentMemberValue(gameObject, componentName, memberName);

                if (memberValue == null) {
                    continue;
                }

                // This is an exact type comparison, so a subclass of Text falls through to the
                // later branches.
                if (memberValue.GetType() == typeof(UnityEngine.UI.Text)) {
                    members[memberName] = ((UnityEngine.UI.Text)memberValue).text;
                }
                else if (memberValue is ICollection) {
                    members[memberName] = ReadCollectionParam(memberValue);
                }
                else {
                    members[memberName] = memberValue.ToString();
                }
            }

            return members;
        }

        /// <summary>
        /// The counter places a comma only between items, so {1, 2, 3} becomes "1,2,3" and an empty
        /// collection becomes an empty string. Each item is turned into a string by concatenation,
        /// so a null item adds nothing.
        /// </summary>
        private string ReadCollectionParam (object param) {
            var resultParam = string.Empty;
            var collection = (ICollection)param;
            var i = 0;
            foreach (var item in collection) {
                resultParam += item;
                if (++i < collection.Count) {
                    resultParam += ",";
                }
            }
            return resultParam;
        }

        /// <summary>
        /// An unregistered handler name gives an empty array instead of throwing.
        /// </summary>
        private ExtendedQueryResult[] QueryExtended (string query) {
            if (!_extendedQueryHandlers.ContainsKey(query)) {
                return new ExtendedQueryResult[0];
            }

            var handler = _extendedQueryHandlers[query];
            return handler.GetResults();
        }

        /// <summary>
        /// TargetedQuery does the scene search, and this method only converts the raw extra-data
        /// arrays before passing them on.
        /// </summary>
        private ExtendedQueryResult[] QueryTargetedByType (string type, string[][] extraDataRequests) {
            var queryByType = new TargetedQuery();
            var extraDataRequest = StringArrayToExtraDataRequest(extraDataRequests);
            return queryByType.GetResultsForMultipleObjectsByType(type, extraDataRequest);
        }

        private ExtendedQueryResult[] QueryTargetedByName (string name, string[][] extraDataRequests) {
            var targetedQuery = new TargetedQuery();
            return targetedQuery.GetResultsForMultipleObjectsByName(name, StringArrayToExtraDataRequest(extraDataRequests));
        }

        private ExtendedQueryResult[] QueryTargetedGUID (string name) {
            var guidQuery = new ByGuidQuery();
            return guidQuery.GetResultsForMultipleObjectsByGuid(name);
        }

        /// <summary>
        /// Only inner arrays of length 4 or 2 are converted. A 2-element array leaves the last two
        /// arguments null, and arrays of any other length are dropped without notice. The outer
        /// array must be non-null because it is enumerated directly.
        /// </summary>
        private List<ExtraDataRequest> StringArrayToExtraDataRequest (string[][] extraDataRequests) {
            var extraDataRequestList = new List<ExtraDataRequest>();
            foreach (var extraDataRequest in extraDataRequests) {
                if (extraDataRequest.Length == 4) {
                    extraDataRequestList.Add(new ExtraDataRequest(extraDataRequest[0], extraDataRequest[1], extraDataRequest[2], extraDataRequest[3]));
                }
                else if (extraDataRequest.Length == 2) {
                    extraDataRequestList.Add(new ExtraDataRequest(extraDataRequest[0], extraDataRequest[1], null, null));
                }
            }

            return extraDataRequestList;
        }

        /// <summary>
        /// The path's elements go to QueryByType unchanged, and the returned object is serialized
        /// by the caller.
        /// </summary>
        private object QueryObjectByType (string[] path) {
           var queryByTypeInstance = new QueryByType();
           var result =  queryByTypeInstance.QueryObjectsByType(path);
           return result;
        }

        private GameObject[] QueryObjectsByTag (string query) {
            return GameObject.FindGameObjectsWithTag(query);
        }

        /// <summary>
        /// GameObject.Find returns at most one match, so the array holds zero or one element.
        /// </summary>
        private GameObject[] QueryObjectsByName (string query) {
            var gameObject = GameObject.Find(query);
            return gameObject == null ? new GameObject[0] : new[] { gameObject };
        }

        /// <summary>
        /// Only Logs is set on the result. The name, members and screen position are left at their
        /// defaults.
        /// </summary>
        private QueryResult[] GetQueryLogResults () {
            var queryResultLogs = _log.GetLogs();
            var queryResult = new QueryResult() {
                Logs = queryResultLogs,
            };

            return new[] { queryResult };
        }
    }

    /// <summary>
    /// Fields are read differently per QueryType. QueryString holds a name, tag, type, handler name
    /// or GUID. ExtraDataRequests is used only by the targeted type and name queries, each inner
    /// array having 2 or 4 strings.
    /// </summary>
    public class QueryRequest {
        public QueryType QueryType;
        public string QueryString;
        public string MemberComponentName;
        public string[] ReadMembers;
        public string[][] ExtraDataRequests;
    }

    public class QueryResponse {
        public QueryResult[] Results;

        public QueryResponse (QueryResult[] results) {
            Results = results;
        }
    }

    /// <summary>
    /// Instances come from BuildQueryResult, QueryByType or GetQueryLogResults, and each of these
    /// fills a different subset of the fields.
    /// </summary>
    public class QueryResult {
        public string FullName;
        public string ShortName;
        public bool Visibile;
        public string Tag;
        public int[] ScreenPosition;
        public Dictionary<string, string> Members;
        public string Logs;
        
        /// <summary>
        /// Only ShortName appears, so results with the same short name from different hierarchies
        /// print the same.
        /// </summary>
        public override string ToString() {
            return string.Format("Result[{0}]",ShortName);
        }
    }
}
