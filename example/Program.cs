/*
 * Copies one anonymous object into a Person, then copies two anonymous rows into Person items and
 * prints each result to the console.
 */
using System;
using ObjectTransposeApi;

namespace Example {
    public class Person {
        public string Name { get; set; }
        public long Age { get; set; }
    }

    public static class Program {
        public static void Main() {
            Person person = ObjectToValue.Copy<Person> (new {Name = "Ann", Age = 41});
            Console.WriteLine ("One object: {0}, {1}", person.Name, person.Age);
            var rows = new[] {new {FullName = "Bob", Age = 7}, new {FullName = "Cy", Age = 9}};
            // The mapper fills Name from the source's FullName, while Age matches by name and its
            // int values go into the long property.
            foreach (Person item in ObjectToList.Copy<Person> (rows, new PropertyMapper ("Name", "FullName"))) {
                Console.WriteLine ("From a list: {0}, {1}", item.Name, item.Age);
            }
        }
    }
}
