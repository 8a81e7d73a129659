class P{static void Main(string[] a){}}
