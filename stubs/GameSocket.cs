// Stand-in for the connection to the game's server, which this project does not hold: it prints
// each packet's type and fields as JSON and keeps it, and answers nothing.
using System;
using System.Collections.Generic;
using System.Text.Json;

public class GameSocket
{
    public List<object> sent = new List<object>();

    public void Send(object packet)
    {
        sent.Add(packet);
        Console.WriteLine("sent " + packet.GetType().Name + " " + JsonSerializer.Serialize(packet, packet.GetType(), new JsonSerializerOptions { IncludeFields = true }));
    }
}
