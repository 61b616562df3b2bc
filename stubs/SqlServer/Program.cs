// A stand-in for SQL Server, which cannot be had on these machines: it listens on 127.0.0.1 and
// speaks enough TDS (the public MS-TDS spec) for SqlClient, while PostgreSQL does the real work.
// Settings: dotnet SqlServer.dll [port=1433] [postgresHost=localhost] [postgresPort=5432]
using System.Net;
using System.Net.Sockets;

int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
string postgresHost = args.Length > 1 ? args[1] : "localhost";
int postgresPort = args.Length > 2 ? int.Parse(args[2]) : 5432;

var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, PostgreSQL at {postgresHost}:{postgresPort}");
while (true)
{
    TcpClient client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => new SqlServer.TdsSession(client, postgresHost, postgresPort).Run());
}
