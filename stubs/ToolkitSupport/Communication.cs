// Stand-in for the maker's toolkit support library (ToolkitSupport): the message channel between
// the toolkit and its products, a named pipe that carries one UTF-8 line a message.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;

namespace ToolkitSupport.Message
{
    public class StringEventArgs : EventArgs
    {
        public StringEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}

namespace ToolkitSupport.IPC
{
    using ToolkitSupport.Message;

    public enum CommunicationType
    {
        Server,
        Client
    }

    public interface ICommunication
    {
        event EventHandler<StringEventArgs> OnReceiveData;

        void Open(string channelName);

        void Send(string message);
    }

    public class CommunicationEx : ICommunication
    {
        private readonly CommunicationType _type;
        private readonly List<StreamWriter> _writers = new List<StreamWriter>();
        private string _channelName;

        public CommunicationEx(CommunicationType type)
        {
            _type = type;
        }

        public event EventHandler<StringEventArgs> OnReceiveData;

        /// <summary>
        /// The server waits for products on the channel; a client connects to the server.
        /// </summary>
        public void Open(string channelName)
        {
            _channelName = channelName;
            if (_type == CommunicationType.Server)
            {
                new Thread(Accept) { IsBackground = true }.Start();
            }
            else
            {
                var client = new NamedPipeClientStream(".", channelName, PipeDirection.InOut, PipeOptions.Asynchronous);
                client.Connect(5000);
                Attach(client);
            }
        }

        /// <summary>Sends the message to every product connected.</summary>
        public void Send(string message)
        {
            lock (_writers)
            {
                foreach (StreamWriter writer in _writers.ToArray())
                {
                    try
                    {
                        writer.WriteLine(message);
                    }
                    catch (IOException)
                    {
                        _writers.Remove(writer);
                    }
                }
            }
        }

        private void Accept()
        {
            while (true)
            {
                var server = new NamedPipeServerStream(_channelName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                server.WaitForConnection();
                Attach(server);
            }
        }

        private void Attach(PipeStream pipe)
        {
            var writer = new StreamWriter(pipe, new UTF8Encoding(false)) { AutoFlush = true };
            lock (_writers)
                _writers.Add(writer);
            new Thread(() =>
            {
                using (var reader = new StreamReader(pipe, Encoding.UTF8))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                        OnReceiveData?.Invoke(this, new StringEventArgs(line));
                }
                lock (_writers)
                    _writers.Remove(writer);
            }) { IsBackground = true }.Start();
        }
    }
}
