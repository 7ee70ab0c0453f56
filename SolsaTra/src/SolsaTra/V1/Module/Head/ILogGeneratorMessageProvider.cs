namespace SolsaTra.V1.Module.Head{public interface ILogGeneratorMessageProvider{int MessageCount{get;}string ReadMessage(int index);void WriteMessage(int index,string message);}}
