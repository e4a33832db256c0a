using RalreTia.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalreTia.Services.Queue
{
    /// <summary>
    /// Every operation names its queue; disposing releases the underlying client.
    /// </summary>
    public interface IQueueService : IDisposable, IService
    {
        /// <summary>
        /// Creates a queue
        /// </summary>
        /// <param name="queueName"></param>
        /// <returns>False if the queue already exists</returns>
        Task<bool> CreateQueueAsync(string queueName);

        /// <summary>
        /// Removes a queue 
        /// </summary>
        /// <param name="queueName"></param>
        /// <returns>False if the queue doesn't exist</returns>
        Task<bool> RemoveQueueAsync(string queueName);

        /// <summary>
        /// Checks to see if a queue exists
        /// </summary>
        /// <param name="queueName"></param>
        /// <returns></returns>
        Task<bool> DoesQueueExistAsync(string queueName);

        /// <summary>
        /// Adds a new string message to a queue
        /// </summary>
        /// <param name="queueName"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        Task AddMessageAsync(string queueName, string content);

        /// <summary>
        /// Adds a new byte array message to a queue
        /// </summary>
        /// <param name="queueName"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        Task AddMessageAsync(string queueName, byte[] content);

        /// <summary>
        /// Gets a set (of size count) set of messages which are invisible for the retrieved period
        /// </summary>
        /// <param name="count"></param>
        /// <param name="visibilityTimeout"></param>
        /// <returns></returns>
        Task<IEnumerable<Message>> GetMessagesAsync(string queueName, int count = 1, TimeSpan? visibilityTimeout = null);

        /// <summary>
        /// Peeks (reads WITHOUT deletion/invisibility timeout) the next set (of size count) set of messages 
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        Task<IEnumerable<Message>> PeekMessagesAsync(string queueName, int count = 1);

        /// <summary>
        /// Removes a message from a queue
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        Task DeleteMessageAsync(string queueName, Message message);
    }
}
