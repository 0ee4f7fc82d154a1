/*
 * Keeps an in-memory queue of download tasks for the GUI tool, keyed by task id, and persists it
 * as an encrypted XML file between runs. The constructor restores saved tasks and moves the id
 * seed past them. Insert then hands out fresh ids, GetNextTask serves New tasks in id order, and
 * ChangeStatus and SaveState record progress. SaveAllStatesToFile writes the most recent task sets
 * back. Tasks are grouped into sets by RootTaskId, which holds the id of the task that started the
 * set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.Crypting;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.GuiTool.Engine.Downloading
{
    internal class TaskQueueWorkerGui : ISdfTaskQueueWorker, IProgressSaver
    {
        /// <summary>
        /// All tasks by Id; also the lock object for every method that reads or changes the
        /// collection.
        /// </summary>
        private readonly Dictionary<int, BaseTask> Tasks;
        /// <summary>
        /// Next id to hand out; starts at 1, and LoadStatesFromFile raises it above the highest
        /// restored id so Insert never reuses a key.
        /// </summary>
        private int CurrentIdentSeed = 1;
        /// <summary>
        /// Holds the task list as XML encrypted with SettingsCrypter, inside the GUI tool's work
        /// folder.
        /// </summary>
        private static readonly string StateFilename = Path.Combine(AppInfo.GuiToolWorkFolder, "taskQueueStates.xml");

        public TaskQueueWorkerGui()
        {
            Tasks = new Dictionary<int, BaseTask>();
            // Runs before the instance can be shared, which is why loading fills Tasks without
            // taking the lock.
            LoadStatesFromFile();
        }

        public BaseTask GetTaskById(int taskId)
        {
            lock (Tasks)
            {
                // Returns null for an unknown id instead of throwing.
                return Tasks.ContainsKey(taskId) ? Tasks[taskId] : null;
            }
        }

        public BaseTask GetNextTask()
        {
            lock (Tasks)
            {
                // The lowest id among New tasks belongs to the earliest inserted one, so tasks are
                // served in insertion order; null when no task is New.
                var task = Tasks.Values.Where(x=>x.Status==UniversalTaskStatus.New).OrderBy(x => x.Id).FirstOrDefault();
                return task;
            }
        }

        public void ChangeStatus(BaseTask task, UniversalTaskStatus status, string message, bool resetState)
        {
            if (task == null)
                return;

            task.Status = status;
            task.ResultLogMessage = message;
            // Completed, Failed and Interrupted stamp the finish time, while Current and New
            // restamp the start time, so a task sent back to New gets a fresh start date; other
            // statuses leave both dates alone.
            if (status == UniversalTaskStatus.Completed || status == UniversalTaskStatus.Failed || status == UniversalTaskStatus.Interrupted)
                task.DateFinishedUtc = DateTime.UtcNow;
            else if (status == UniversalTaskStatus.Current || status == UniversalTaskStatus.New)
                task.DateStartedUtc = DateTime.UtcNow;
            // CurrentState holds the progress string written by SaveState, so clearing it drops
            // the saved download position.
            if (resetState)
                task.CurrentState = string.Empty;
        }

        public void Insert(BaseTask task)
        {
            if (task == null)
                return;
            lock (Tasks)
            {
                task.Id = CurrentIdentSeed++;
                // A task without a root starts its own set: on an empty queue a new root gets Id 1
                // and RootTaskId 1, and a follow-up inserted with RootTaskId 1 gets Id 2 and joins
                // that set.
                if (task.RootTaskId <= 0)
                    task.RootTaskId = task.Id;
                Tasks.Add(task.Id, task);
            }
        }

        public List<BaseTask> GetAllTasksInSet(int rootTaskId)
        {
            lock (Tasks)
            {
                // Includes the root task itself, since its RootTaskId equals its own Id.
                var list = Tasks.Values.Where(x => x.RootTaskId == rootTaskId).OrderBy(x => x.Id).ToList();
                return list;
            }
        }

        public List<QueuedTaskInfo> GetAllTasksOfType(UniversalTaskType taskType)
        {
            lock (Tasks)
            {
                // Returns QueuedTaskInfo objects created from each task rather than the BaseTask
                // instances held in the queue.
                var list = Tasks.Values.Where(x => x.Type == taskType).OrderBy(x => x.Id).Select(x=>QueuedTaskInfo.CreateForTask(x)).ToList();
                return list;
            }
        }

        public void DeleteTask(int taskId)
        {
            lock (Tasks)
            {
                // Removing a missing id does nothing, and the seed is never lowered, so deleted
                // ids are not handed out again.
                Tasks.Remove(taskId);
            }
        }

        public int ResetAllCurrentDownloadTasks()
        {
            var count = 0;
            lock (Tasks)
            {
                foreach (var task in Tasks.Values)
                {
                    // Running and paused tasks go back to New so GetNextTask picks them up again;
                    // the return value is how many were reset.
                    if (task.Status == UniversalTaskStatus.Current || task.Status == UniversalTaskStatus.OnPause)
                    {
                        task.Status = UniversalTaskStatus.New;
                        count++;
                    }
                }
            }
            return count;
        }

        public List<QueuedTaskInfo> GetAllTasks()
        {
            lock (Tasks)
            {
                List<QueuedTaskInfo> all = Tasks.Values.OrderBy(x=>x.Id).Select(x => QueuedTaskInfo.CreateForTask(x)).ToList();
                return all;
            }
        }

        public Dictionary<int, List<BaseTask>> ExtractPostActionsDetails(IEnumerable<int> rootTaskIds)
        {
            lock (Tasks)
            {
                // Each task whose RootTaskId is requested is grouped under that root, with each
                // list in id order; a requested root with no tasks gets no key in the result.
                var postTasks = Tasks.Values.Where(x => rootTaskIds.Contains(x.RootTaskId)).OrderBy(x=>x.RootTaskId).ThenBy(x=>x.Id);
                var dic = new Dictionary<int, List<BaseTask>>();
                foreach(var t in postTasks)
                {
                    List<BaseTask> lst;
                    if(dic.TryGetValue(t.RootTaskId, out lst))
                    {
                        lst.Add(t);
                    }
                    else
                    {
                        dic.Add(t.RootTaskId, new List<BaseTask> { t });
                    }
                }
                return dic;
            }
        }

        public void SaveState(int taskId, long current, long total)
        {
            var task = GetTaskById(taskId);
            if (task != null)
                task.CurrentState = DownloadTask.WriteState(current, total);
        }

        public long GetCurrentPos(int taskId)
        {
            var task = GetTaskById(taskId);
            // -1 signals that no task with this id exists.
            long res = -1;
            if (task != null)
            { 
                var state = DownloadTask.GetCurrentPosFromState(task.CurrentState);
                res = state.CurrentPos;
            }
            return res;
        }

        public void SaveAllStatesToFile()
        {
            try
            {
                // Reads a copy of Tasks taken under the lock.
                var worker = new XmlTaskWorker(null); 
                //берем 20 последних rootTask элементов
                var limitedPackQty = 20;
                List<BaseTask> snapshot;
                lock (Tasks)
                {
                    snapshot = Tasks.Values.ToList();
                }
                // Keeps the 20 highest root ids: with roots 1 to 25 the array runs from 25 down to
                // 6, so 6 becomes the cutoff and tasks of roots 1 to 5 are not saved.
                var lastXPacks = snapshot.Select(x => x.RootTaskId).Distinct().OrderByDescending(x => x).Take(limitedPackQty).ToArray();
                if (lastXPacks != null && lastXPacks.Length > 0)
                {
                    var minRootPackId = lastXPacks[lastXPacks.Length - 1];
                    var goodTasks = snapshot.Where(x => x.RootTaskId >= minRootPackId).ToList();
                    string xml = worker.ToXml(goodTasks, true);
                    //шифруем перед сохранением
                    var sc = new SettingsCrypter();
                    xml = sc.EncryptValue(xml);
                    File.WriteAllText(StateFilename, xml, Encoding.UTF8);
                }
                else
                {
                    // With no tasks at all the file is deleted, so the next start loads an empty
                    // queue.
                    IoWorker.DeleteFile(StateFilename);
                }
            }
            catch
            {
                // Any failure while serialising, encrypting or writing deletes the file, so the
                // next start loads an empty queue.
                IoWorker.DeleteFile(StateFilename);
            }
        }

        private void LoadStatesFromFile()
        {
            try
            {
                if (File.Exists(StateFilename))
                {
                    var xml = File.ReadAllText(StateFilename, Encoding.UTF8);
                    //расшифруем
                    var sc = new SettingsCrypter();
                    xml = sc.DecryptValue(xml);
                    var worker = new XmlTaskWorker(null); 
                    var lst = worker.ReadTasks(xml);
                    if (lst != null)
                    {
                        foreach (var task in lst)
                        {
                            // Restored tasks that were waiting, running or paused become
                            // Interrupted, so GetNextTask does not start them by itself after a
                            // restart, and ResetAllCurrentDownloadTasks leaves them alone too.
                            if (task.Status == UniversalTaskStatus.Current || task.Status == UniversalTaskStatus.New || task.Status == UniversalTaskStatus.OnPause)
                                task.Status = UniversalTaskStatus.Interrupted;
                            Tasks[task.Id] = task;
                            // Example: restored ids 3 and 7 leave the seed at 8.
                            if (CurrentIdentSeed <= task.Id)
                                CurrentIdentSeed = task.Id + 1;
                        }
                    }
                }
            }
            catch
            {
                // A file that cannot be read, decrypted or parsed is deleted, so the next start
                // does not try to load it again.
                IoWorker.DeleteFile(StateFilename);
            }
        }

        public void ModifyPostActions(int taskId, string xmlActions)
        {
            var task = GetTaskById(taskId);
            // Unknown and completed tasks keep their post actions.
            if(task==null || task.Status==UniversalTaskStatus.Completed)
                return;

            task.PostActions = xmlActions;
        }
    }
}
