// Stand-in assembly: see README.md for what each folder replaces.
