namespace BestHTTP { public enum HTTPMethods { Get } }
