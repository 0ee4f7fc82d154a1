/*
 * Implements the download adapter in-process, without a remote agent. Operations go straight to
 * the local task queue and its manager: reads return the manager's revision states, and changes
 * modify queue tasks. Every result is a ServiceQueryResult, which reports errors through Error and
 * FailReason rather than by throwing; only GetTaskDetails catches exceptions. HostName is the
 * local machine name and IsLocalServer is always true.
 */
using System;
using System.Collections.Generic;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.Verification;

namespace TalreRix.GuiTool.Forms
{
    class ConsoleDownloadAdapter : IDownloadAgentAdapter
    {
        public readonly ISdfTaskQueueWorker Queue;
        public readonly TaskQueueManager QueueManager;
        public readonly ITaskManagerEnv Env;

        public ConsoleDownloadAdapter(ISdfTaskQueueWorker queue, ITaskManagerEnv env, TaskQueueManager queueManager)
        {
            Queue = queue;
            Env = env;
            QueueManager = queueManager;
        }

        /// <summary>
        /// The result is empty and successful whether or not the task exists. The status is changed
        /// only when the queue finds the task.
        /// </summary>
        public ServiceQueryResult ChangeDownloadStatus(int taskId, UniversalTaskStatus status)
        {
            BaseTask t = Queue.GetTaskById(taskId);
            if (t == null) return new ServiceQueryResult();

            QueueManager.ChangeDownloadStatus(taskId, status);
            return new ServiceQueryResult();
        }

        public IVerificationExecutor CreateVerificationExecutor()
        {
            // Each call creates a new error manager for the "GuiTool.log" log and a new executor
            // that verifies inline.
            IErrorManager em = Env.CreateErrorManager("GuiTool.log");
            return new InlineVerificationExecutor(em);
        }

        /// <summary>
        /// There is no existence check here, unlike ChangeDownloadStatus.
        /// </summary>
        public ServiceQueryResult DeleteDownloadFromList(int taskId)
        {
            QueueManager.DeleteTask(taskId);
            return new ServiceQueryResult();
        }

        /// <summary>
        /// There is no server list in local mode, so this always returns null and callers must
        /// handle that.
        /// </summary>
        public SqlServerItem FindSqlServerByName(string sqlServerName)
        {
            return null;
        }

        /// <summary>
        /// Always null: no agent is involved in local mode.
        /// </summary>
        public AgentWrapper GetAgent()
        {
            return null;
        }

        public ServiceQueryResult<QueuedTaskInfo[]> GetDownloadRevisionStates()
        {
            QueuedTaskInfo[] tasks = QueueManager.GetDownloadRevisionStates();
            return new ServiceQueryResult<QueuedTaskInfo[]> {Value = tasks};
        }

        public ServiceQueryResult<QueuedTaskInfo[]> GetRestoreRevisionStates()
        {
            QueuedTaskInfo[] tasks = QueueManager.GetRestoreRevisionStates();
            return new ServiceQueryResult<QueuedTaskInfo[]> { Value = tasks };
        }

        public ServiceQueryResult UpdatePostAction(int taskId, string xmlActions)
        {
            // Post actions are modified first, then the queue manager is started so it picks up
            // the changed task.
            Queue.ModifyPostActions(taskId, xmlActions);
            QueueManager.Start();
            return new ServiceQueryResult();
        }

        public string HostName
        {
            get { return Environment.MachineName; }
        }

        public bool IsLocalServer
        {
            get { return true; }
        }

        /// <summary>
        /// Builds an XML description of the task followed by its post-action tasks, which are
        /// parsed from the task's PostActions text. A missing task is reported with
        /// ServerUnavailable. Any exception is turned into a friendly message with
        /// ServerErrorType2.
        /// </summary>
        public ServiceQueryResult<string> GetTaskDetails(int taskId)
        {
            try
            {
                BaseTask task = Queue.GetTaskById(taskId);
                if (task == null)
                {
                    return new ServiceQueryResult<string>
                    {
                        Error = string.Format("Task with Id={0} was not found", taskId),
                        FailReason = ServiceFailReason.ServerUnavailable
                    };
                }

                XmlTaskWorker xml = new XmlTaskWorker(null);
                var tasks = xml.ReadTasks(task.PostActions);
                // Inserting at index 0 puts the main task ahead of its post actions in the XML.
                tasks.Insert(0, task);

                string text = xml.ToXml(tasks, false);
                return new ServiceQueryResult<string>{Value = text};
            }
            catch (Exception ex)
            {
                ExceptionResult res = ExceptionProcessing.GetFriendlyMessage(ex);
                return new ServiceQueryResult<string>
                {
                    Error = res.Message,
                    FailReason = ServiceFailReason.ServerErrorType2
                };
            }
        }
    }
}
